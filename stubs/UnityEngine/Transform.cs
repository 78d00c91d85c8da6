// Stand-in for the Unity engine's Transform: a parent/child hierarchy with local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component
    {
        #region FIELDS
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;
        #endregion

        #region LOCAL
        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }
        #endregion

        #region WORLD
        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        internal Vector3 LossyScale
        {
            // Internal here; Unity exposes this as the public lossyScale.
            get { return _parent == null ? _localScale : Mul(_parent.LossyScale, _localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }
        #endregion

        #region HIERARCHY
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = LossyScale;
                SetParentRaw(value);
                position = worldPosition;
                rotation = worldRotation;
                _localScale = value == null ? worldScale : Div(worldScale, value.LossyScale);
                if (gameObject.activeInHierarchy)
                {
                    Engine.AwakeTree(gameObject);
                }
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = value;
            if (value != null)
            {
                value._children.Add(this);
            }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Internal here, while Unity's TransformPoint is public.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = _localPosition + _localRotation * Mul(_localScale, point);
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
            return Div(Quaternion.Inverse(_localRotation) * (inParent - _localPosition), _localScale);
        }

        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return InverseTransformPoint(new Vector3(x, y, z));
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position = position + (relativeTo == Space.Self ? rotation * translation : translation);
        }

        /// <summary>
        /// relativeTo has no default here; Unity's overload defaults it to Space.Self.
        /// </summary>
        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                _localRotation = _localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }

        private static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0.0f ? 0.0f : a.x / b.x, b.y == 0.0f ? 0.0f : a.y / b.y, b.z == 0.0f ? 0.0f : a.z / b.z);
        }
        #endregion
    }
}
