/*
 * Turns three kinds of physics contact on this object into world-space points passed to OnHit, and
 * does no work while nothing subscribes. Particle collisions give one point per collision event
 * intersection. Collisions and trigger entries report the other object's transform position, not a
 * contact point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixrito.PixelBlood
{
    public class OnBloodCollision : MonoBehaviour
    {
        public System.Action<Vector3> OnHit;

        int _totalEvents;
        int _index;

        List<ParticleCollisionEvent> _collisionEvents = new List<ParticleCollisionEvent>();
        Vector3 _hit = Vector3.zero;

        void OnParticleCollision(GameObject other)
        {

            if (OnHit != null)
            {
                // One list is reused across calls. The returned count, not the list's length,
                // bounds the loop.
                _totalEvents = other.GetComponent<ParticleSystem>().GetCollisionEvents(gameObject, _collisionEvents);

                _index = 0;

                while (_index < _totalEvents)
                {
                    _hit = _collisionEvents[_index].intersection;

                    OnHit(_hit);

                    _index++;
                }
            }
        }


        void OnCollisionEnter(Collision collision)
        {
            if (OnHit != null)
            {
                _hit = collision.transform.position;
                OnHit(_hit);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (OnHit != null)
            {
                _hit = other.transform.position;
                OnHit(_hit);
            }
        }
    }
}
