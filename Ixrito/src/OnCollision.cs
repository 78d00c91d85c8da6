/*
 * Converts particle hits, collisions and trigger entries on this object into hit coordinates
 * passed to OnHit, and does nothing while OnHit is unset.
 */
using UnityEngine;
using System.Collections.Generic;


public class OnCollision : MonoBehaviour
{
	public System.Action<float, float, float>				OnHit;
	public System.Action<Vector3>							OnTriggerHit;


	private int												_totalEvents;
	private int												_index;


	private List<ParticleCollisionEvent>					_collisionEvents				=new List<ParticleCollisionEvent>();

	private Vector3											_hit							=Vector3.zero;


	private void OnParticleCollision(GameObject other)
	{
		if(OnHit!=null)
		{
			// Makes one callback per particle contact, at its intersection point; the event list
			// is reused between calls.
			_totalEvents	=ParticlePhysicsExtensions.GetCollisionEvents(other.GetComponent<ParticleSystem>(), gameObject, _collisionEvents);
			_index			=0;
			while(_index<_totalEvents)
			{
				_hit		=_collisionEvents[_index].intersection;
				OnHit(_hit.x, _hit.y, _hit.z);

				_index++;
			}
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if(OnHit!=null)
		{
			_hit				=collision.transform.position;
			// Uses the other object's x and z with this object's own height.
			OnHit(_hit.x, transform.position.y, _hit.z);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(OnHit!=null)
		{
			_hit			=other.transform.position;
			OnHit(_hit.x, transform.position.y, _hit.z);
		}
	}
}
