// Stand-in for UnityEngine.AI (and NavMeshSurface of the NavMeshComponents package): there is no navigation mesh; an agent
// walks a straight line on flat ground (at its own height) at its speed to its destination and stops within
// stoppingDistance.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];

        public void ClearCorners() { corners = new Vector3[0]; }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public bool isStopped;
        bool placed;
        Vector3 simPosition;
        Vector3 target;

        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public Vector3 velocity { get; set; }
        public float remainingDistance => hasPath ? Vector3.Distance(nextPosition, steeringTarget) : 0f;
        /// The ground is flat: the agent walks at its own height toward the destination.
        public Vector3 steeringTarget => hasPath ? new Vector3(target.x, nextPosition.y, target.z) : nextPosition;

        /// The agent's simulated position: the transform's while updatePosition is on.
        public Vector3 nextPosition
        {
            get => updatePosition || !placed ? transform.position : simPosition;
            set
            {
                simPosition = value;
                placed = !updatePosition;
                if (updatePosition)
                {
                    transform.position = value;
                }
            }
        }

        public Vector3 destination
        {
            get => hasPath ? target : nextPosition;
            set { SetDestination(value); }
        }

        /// A copy, as in Unity.
        public NavMeshPath path
        {
            get => new NavMeshPath { corners = hasPath ? new[] { nextPosition, steeringTarget } : new Vector3[0] };
            set { SetPath(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (path.corners.Length == 0)
            {
                ResetPath();
                return false;
            }
            return SetDestination(path.corners[path.corners.Length - 1]);
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            placed = false;
            ResetPath();
            return true;
        }

        public void Move(Vector3 offset) { nextPosition += offset; }

        private void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped || remainingDistance <= stoppingDistance || Time.deltaTime <= 0f)
            {
                return;
            }
            Vector3 from = nextPosition;
            Vector3 to = Vector3.MoveTowards(from, steeringTarget, speed * Time.deltaTime);
            velocity = (to - from) / Time.deltaTime;
            Move(to - from);
            Vector3 flat = new Vector3(velocity.x, 0f, velocity.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }

    /// NavMeshComponents' surface: baking is a no-op, every point is walkable.
    public class NavMeshSurface : MonoBehaviour
    {
        public void BuildNavMesh() { }
    }
}
