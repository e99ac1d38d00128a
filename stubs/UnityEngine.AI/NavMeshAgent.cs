// Stand-in for UnityEngine.AI.NavMeshAgent: walks its object in a straight line to the destination; there is no nav mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;

        private Vector3 target;
        private bool hasDestination;

        public bool isStopped { get; set; }

        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Paths are straight lines, ready at once.
        /// </summary>
        public bool pathPending => false;

        /// <summary>
        /// The distance left to the destination; 0 when there is none.
        /// </summary>
        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, target) : 0f;

        public Vector3 destination
        {
            get => hasDestination ? target : transform.position;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        /// <summary>
        /// Moves speed * deltaTime toward the destination until it is within stoppingDistance.
        /// </summary>
        private void Update()
        {
            velocity = Vector3.zero;
            if (isStopped || !hasDestination || remainingDistance <= stoppingDistance)
            {
                return;
            }
            Vector3 from = transform.position;
            transform.position = Vector3.MoveTowards(from, target, speed * Time.deltaTime);
            velocity = (transform.position - from) / Time.deltaTime;
        }
    }
}
