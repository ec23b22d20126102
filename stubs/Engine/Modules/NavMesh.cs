// Stand-in for the Unity engine's navigation (UnityEngine.AI): an agent that walks straight to its destination.
namespace UnityEngine.AI
{
    /// <summary>While enabled and active it moves its object straight toward the last destination at its speed, facing the way it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, stoppingDistance, radius = 0.5f;
        public Vector3 velocity;
        Vector3 target;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            if (!hasPath || dt <= 0) return;
            Vector3 from = transform.position, to = target - from;
            float step = Mathf.Min(speed * dt, Mathf.Max(0, to.magnitude - stoppingDistance));
            velocity = to.normalized * (step / dt);
            transform.position = from + to.normalized * step;
            Vector3 flat = new Vector3(to.x, 0, to.z);
            if (step > 0 && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
        }
    }
}
