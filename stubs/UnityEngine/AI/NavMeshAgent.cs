// Stand-in for the Unity engine's NavMeshAgent: walks its object straight to the destination at speed, facing the way it moves.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        #region FIELDS
        private Vector3 _destination;
        private bool _hasPath;
        #endregion

        #region PROPERTIES
        public int agentTypeID { get; set; }

        public float speed { get; set; } = 3.5f;

        public float angularSpeed { get; set; } = 120.0f;

        public float acceleration { get; set; } = 8.0f;

        public bool isStopped { get; set; }

        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get { return _hasPath ? _destination : transform.position; }
            set
            {
                _destination = value;
                _hasPath = true;
            }
        }

        public float remainingDistance
        {
            get { return _hasPath ? (_destination - transform.position).magnitude : 0.0f; }
        }
        #endregion

        #region ENGINE
        internal void Move()
        {
            velocity = Vector3.zero;
            if (!IsActiveAndEnabled)
            {
                // Switched off, the agent leaves the navmesh and forgets its path, as the engine's does.
                _hasPath = false;
            }
            if (!_hasPath || isStopped || !IsActiveAndEnabled || Time.deltaTime <= 0.0f)
            {
                return;
            }
            // Moves in a straight line at full speed, ignoring obstacles, acceleration and
            // angularSpeed; the engine's agent follows a navmesh path and turns gradually.
            Vector3 offset = _destination - transform.position;
            float step = speed * Time.deltaTime;
            Vector3 move = offset.magnitude <= step ? offset : offset.normalized * step;
            transform.position = transform.position + move;
            velocity = move * (1.0f / Time.deltaTime);
            Vector3 flat = new Vector3(move.x, 0.0f, move.z);
            if (flat.magnitude > 1e-5f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
        #endregion
    }
}
