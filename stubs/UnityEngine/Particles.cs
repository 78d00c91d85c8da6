// Stand-in for the Unity engine's ParticleSystem and particle collision events: no particles are
// simulated and no particle hits anything.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
    }

    public class ParticleSystem : Component
    {
        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public void Play(bool withChildren = true)
        {
        }

        public void Stop(bool withChildren = true)
        {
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
