// Stand-in for the Unity engine's NavMeshAgent: walks its transform in a straight line to the destination at its speed, no navmesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        float m_speed = 3.5f;
        float m_angularSpeed = 120f;
        float m_acceleration = 8f;
        float m_stoppingDistance;
        bool m_updateRotation = true;
        bool m_isStopped;
        bool m_hasPath;
        Vector3 m_destination;
        Vector3 m_velocity;

        public float speed { get { return m_speed; } set { m_speed = value; } }
        public float angularSpeed { get { return m_angularSpeed; } set { m_angularSpeed = value; } }
        public float acceleration { get { return m_acceleration; } set { m_acceleration = value; } }
        public float stoppingDistance { get { return m_stoppingDistance; } set { m_stoppingDistance = value; } }
        public bool updateRotation { get { return m_updateRotation; } set { m_updateRotation = value; } }
        public bool isStopped { get { return m_isStopped; } set { m_isStopped = value; } }
        public bool hasPath { get { return m_hasPath; } }
        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }

        public Vector3 destination
        {
            get { return m_hasPath ? m_destination : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_hasPath = false;
            m_velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        // Called once per frame after Update while the agent is active and enabled.
        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            Vector3 velocity = Vector3.zero;
            if (m_hasPath && !m_isStopped && dt > 0f)
            {
                Vector3 position = transform.position;
                Vector3 toTarget = m_destination - position;
                float distance = toTarget.magnitude;
                float step = Mathf.Min(m_speed * dt, distance - m_stoppingDistance);
                if (step > 1e-5f)
                {
                    Vector3 dir = toTarget / distance;
                    transform.position = position + dir * step;
                    velocity = dir * (step / dt);
                    Vector3 flat = new Vector3(dir.x, 0f, dir.z);
                    if (m_updateRotation && flat.magnitude > 1e-4f)
                        transform.rotation = Quaternion.LookRotation(flat);
                }
            }
            m_velocity = velocity;

            // Scripts read the speed from the Rigidbody (AICar), so mirror it there.
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null)
                body.velocity = velocity;
        }
    }
}
