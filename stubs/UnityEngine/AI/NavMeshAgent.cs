// Stand-in for the Unity engine's NavMeshAgent: walks its transform in a straight line to the destination at its speed, no navmesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        float m_speed = 3.5f;
        float m_stoppingDistance;
        bool m_updateRotation = true;
        bool m_isStopped;
        bool m_hasPath;
        Vector3 m_destination;
        Vector3 m_velocity;

        public float speed { get { return m_speed; } set { m_speed = value; } }
        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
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
