/*
 * Forwards trigger entries on this object to OnEnter, if set.
 */
using UnityEngine;


public class OnTrigger : MonoBehaviour
{
	public System.Action<Collider>		OnEnter;


	private void OnTriggerEnter(Collider other)
	{
		if(OnEnter!=null)
		{
			OnEnter(other);
		}
	}
}
