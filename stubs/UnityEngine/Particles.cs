// Stand-in for the Unity engine's ParticleSystem and particle collision events: no particles are
// simulated; a system keeps whether it plays, and no particle hits anything.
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
        #endregion
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            return 0;
        }
    }
}
