// Stand-in for Unity 5's NavMeshAgent: no navigation mesh, the agent drives straight to its
// destination and faces its way; a path is made at once.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed, stoppingDistance;
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; private set; }
        Vector3 target;
        public Vector3 destination { get { return hasPath ? target : transform.position; } }
        public Vector3 pathEndPosition { get { return destination; } }

        public void SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        /// <summary>One fixed step of driving.</summary>
        internal void Move()
        {
            Vector3 way = destination - transform.position;
            if (way.magnitude <= stoppingDistance)
            {
                ResetPath();
                return;
            }
            velocity = way.normalized * speed;
            transform.rotation = Quaternion.LookRotation(way);
            transform.position += way.magnitude < speed * Time.deltaTime ? way : velocity * Time.deltaTime;
        }
    }
}
