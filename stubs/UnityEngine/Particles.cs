// Stand-in for the Unity engine's ParticleSystem and particle collision events: no particles are
// simulated; a system keeps whether it plays, and hands out the collision events recorded on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
        public Vector3 normal;
        public Vector3 velocity;
    }

    public class ParticleSystem : Component
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private readonly List<KeyValuePair<GameObject, ParticleCollisionEvent>> _collisions = new List<KeyValuePair<GameObject, ParticleCollisionEvent>>();

        public bool isPlaying { get; private set; }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public void Play(bool withChildren = true)
        {
            SetPlaying(true, withChildren);
        }

        public void Stop(bool withChildren = true)
        {
            SetPlaying(false, withChildren);
        }

        private void SetPlaying(bool playing, bool withChildren)
        {
            isPlaying = playing;
            if (withChildren)
            {
                foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
                {
                    system.isPlaying = playing;
                }
            }
        }

        // Records that a particle of this system hit target (the host's or a test's stand-in for the
        // simulation), to be handed out by GetCollisionEvents.
        public void AddCollisionEvent(GameObject target, ParticleCollisionEvent collision)
        {
            _collisions.Add(new KeyValuePair<GameObject, ParticleCollisionEvent>(target, collision));
        }

        internal int TakeCollisionEvents(GameObject target, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            for (int i = _collisions.Count - 1; i >= 0; i--)
            {
                if (_collisions[i].Key == target)
                {
                    events.Insert(0, _collisions[i].Value);
                    _collisions.RemoveAt(i);
                }
            }
            return events.Count;
        }
        #endregion
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            return ps.TakeCollisionEvents(go, collisionEvents);
        }
    }
}
