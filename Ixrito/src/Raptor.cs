/*
 * A navmesh agent that chases a target transform while active and is spawned at a vehicle's
 * position.
 */
using UnityEngine;
using UnityEngine.AI;

public class Raptor : MonoBehaviour
{
    [SerializeField]
    private NavMeshAgent    _navAgent;

    [SerializeField]
    private Transform       _target;
    [SerializeField]
    private Transform       _vehicle;

	// Use this for initialization
	void Start()
    {
        _navAgent.destination = transform.position;
	}
	
	// Update is called once per frame
	void Update()
    {
		// The destination is only set while the agent is enabled, which Activate switches on and
		// off.
		if (_target != null)
        {
            if (_navAgent.enabled == true)
            {
                _navAgent.destination = _target.position;
            }
            
        }
	}

    public void Activate(bool activate)
    {
        if (activate)
        {
            transform.position = _vehicle.position;
            // Takes the target's rotation, not the vehicle's, and enables the agent before showing
            // the object.
            transform.rotation = _target.rotation;
            _navAgent.enabled = true;
            gameObject.SetActive(true);
        }
        else
        {
            _navAgent.enabled = false;
            gameObject.SetActive(false);
        }
    }
}
