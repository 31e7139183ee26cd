// Stands in for Unity's navigation (UnityEngine.AI): an agent walks straight to its destination.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public sealed class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3? target;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 destination { get => target ?? transform.position; set => SetDestination(value); }
        public float remainingDistance => target.HasValue ? Vector3.Distance(transform.position, target.Value) : 0f;

        public bool SetDestination(Vector3 position)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            target = position;
            return true;
        }

        /// <summary>
        /// Every path here comes back complete and runs straight from the agent to the target,
        /// whereas Unity searches the NavMesh and can report a partial or invalid path.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        internal void Move(float dt)
        {
            if (!isActiveAndEnabled || !target.HasValue || isStopped) return;
            // As Unity's agent: stops once within its stopping distance, never past the destination.
            var to = target.Value - transform.position;
            if (to.magnitude <= stoppingDistance || to.magnitude == 0f) return;
            float step = Mathf.Min(speed * dt, to.magnitude);
            transform.position += to.normalized * step;
            var flat = new Vector3(to.x, 0, to.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
        public float carvingTimeToStationary;
    }
}
