/*
 * Keeps a NavMesh agent wandering: whenever the enabled agent is within 0.01 of its destination
 * and Destinations is set, it is sent to a fresh random point.
 */
using UnityEngine;
using UnityEngine.AI;

public class TRex : MonoBehaviour {
    [SerializeField]
    private NavMeshAgent _navAgent;

    public SpawnAreaManager Destinations;

    private Vector3 _target = Vector3.zero;

    private void Start() {
        _navAgent.destination = this.transform.position;
    }

    private void Update() {
        if (_navAgent.enabled && _navAgent.remainingDistance < 0.01f && Destinations != null) {
            Destinations.GetRandomPoint(ref _target);
            _navAgent.destination = _target;
        }
    }
}
