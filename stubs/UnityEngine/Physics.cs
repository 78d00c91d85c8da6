// Stand-in for the Unity engine's physics: sphere and box colliders, enter messages on overlap between layers that meet, ray and sphere casts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        /// <summary>
        /// Unity gives the Transform of the hit collider's attached Rigidbody when there is one,
        /// but this stub always gives the collider's own Transform.
        /// </summary>
        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform; }
        }
    }

    public class Rigidbody : Component
    {
    }

    public abstract class Collider : Component
    {
        #region PROPERTIES
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Vector3 center { get; set; } = Vector3.zero;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t._parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }
        #endregion

        #region SHAPE
        internal abstract Vector3 ClosestPoint(Vector3 point);

        internal abstract bool Overlaps(Collider other);

        internal abstract bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal);
        #endregion
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.LossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 offset = point - WorldCenter;
            return offset.magnitude <= WorldRadius ? point : WorldCenter + offset.normalized * WorldRadius;
        }

        internal override bool Overlaps(Collider other)
        {
            return (other.ClosestPoint(WorldCenter) - WorldCenter).magnitude < WorldRadius;
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, float castRadius, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius + castRadius;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction);
            float k = Vector3.Dot(m, m) - r * r;
            float disc = b * b - k;
            distance = -b - (float)Math.Sqrt(Math.Max(disc, 0.0f));
            normal = (m + direction * distance).normalized;
            return k > 0.0f && disc >= 0.0f && distance >= 0.0f;
        }
    }

    /// <summary>
    /// Overlaps, casts and ClosestPoint all treat a box as the axis-aligned world box of WorldHalf,
    /// which contains the turned box. A rotated box therefore reaches farther at its corners here
    /// than in Unity, whose tests use the box's own orientation.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        // Half the extent of the world box around the turned box: each turned axis counts in full.
        internal Vector3 WorldHalf
        {
            get
            {
                Vector3 s = transform.LossyScale;
                Quaternion r = transform.rotation;
                Vector3 x = r * new Vector3(size.x * s.x * 0.5f, 0.0f, 0.0f);
                Vector3 y = r * new Vector3(0.0f, size.y * s.y * 0.5f, 0.0f);
                Vector3 z = r * new Vector3(0.0f, 0.0f, size.z * s.z * 0.5f);
                return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y),
                    Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = WorldCenter;
            Vector3 h = WorldHalf;
            return new Vector3(Math.Clamp(point.x, c.x - h.x, c.x + h.x), Math.Clamp(point.y, c.y - h.y, c.y + h.y), Math.Clamp(point.z, c.z - h.z, c.z + h.z));
        }

        internal override bool Overlaps(Collider other)
        {
            if (other is SphereCollider)
            {
                return other.Overlaps(this);
            }
            Vector3 d = WorldCenter - other.WorldCenter;
            Vector3 h = WorldHalf + ((BoxCollider)other).WorldHalf;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, float castRadius, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            Vector3 h = WorldHalf + Vector3.one * castRadius;
            float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] e = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (Math.Abs(o[i]) > e[i])
                    {
                        near = float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    axis = i;
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            float[] n = new float[3];
            n[axis] = d[axis] > 0.0f ? -1.0f : 1.0f;
            normal = new Vector3(n[0], n[1], n[2]);
            return near <= far && near > 0.0f;
        }
    }

    public static class Physics
    {
        #region FIELDS
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private static readonly HashSet<(int, int)> _ignoredLayers = new HashSet<(int, int)>();
        #endregion

        #region SETTINGS
        // The project's layer collision matrix: pairs of layers whose colliders never meet.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            _ignoredLayers.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }
        #endregion

        #region QUERIES
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            return Cast(origin, 0.0f, direction, results, maxDistance, layerMask);
        }

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            return Cast(origin, radius, direction, results, maxDistance, layerMask);
        }

        private static int Cast(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            int count = 0;
            if (direction.magnitude < 1e-6f)
            {
                return 0;
            }
            direction = direction.normalized;
            foreach (Collider c in Engine.Colliders)
            {
                if (count < results.Length && IsLive(c) && (layerMask & (1 << c.gameObject.layer)) != 0
                    && c.Cast(origin, direction, radius, out float distance, out Vector3 normal) && distance <= maxDistance)
                {
                    Vector3 centre = origin + direction * distance;
                    results[count++] = new RaycastHit { collider = c, distance = distance, normal = normal, point = centre - normal * radius };
                }
            }
            return count;
        }
        #endregion

        #region ENGINE
        private static bool IsLive(Collider c)
        {
            return c.enabled && !c._destroyed && c.gameObject.activeInHierarchy;
        }

        internal static void Reset()
        {
            _touching.Clear();
            _ignoredLayers.Clear();
        }

        /// <summary>
        /// This pass sends only enter messages. Unlike Unity, it sends no OnCollisionStay,
        /// OnCollisionExit, OnTriggerStay or OnTriggerExit, and it never pushes overlapping
        /// non-trigger bodies apart.
        /// </summary>
        internal static void Simulate()
        {
            List<Collider> live = Engine.Colliders.FindAll(IsLive);
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    int layerA = a.gameObject.layer, layerB = b.gameObject.layer;
                    if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB)
                        || _ignoredLayers.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB))) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (!_touching.Contains((a, b)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
            _touching = touching;
        }

        private static void Enter(Collider self, Collider other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            object arg = trigger ? other : new Collision { collider = other };
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            Engine.Send(self.gameObject, message, arg, false);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.Send(body.gameObject, message, arg, false);
            }
        }
        #endregion
    }
}
