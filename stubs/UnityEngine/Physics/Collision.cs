// Stand-in for the Unity engine's Collision and ContactPoint: what OnCollisionEnter/Stay/Exit receive.
namespace UnityEngine
{
    public struct ContactPoint
    {
        Vector3 m_point;
        Vector3 m_normal;

        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            m_point = point;
            m_normal = normal;
        }

        // Points from the other collider toward the receiver.
        public Vector3 normal { get { return m_normal; } }
    }

    public class Collision
    {
        Collider m_collider;
        Rigidbody m_rigidbody;
        ContactPoint[] m_contacts;
        Vector3 m_relativeVelocity;

        internal Collision(Collider other, Rigidbody otherRigidbody, ContactPoint[] contacts, Vector3 relativeVelocity)
        {
            m_collider = other;
            m_rigidbody = otherRigidbody;
            m_contacts = contacts;
            m_relativeVelocity = relativeVelocity;
        }

        public Collider collider { get { return m_collider; } }
        /// <summary>
        /// Unity returns the hit Rigidbody's GameObject when there is one, but this stub always
        /// returns the collider's.
        /// </summary>
        public GameObject gameObject { get { return m_collider != null ? m_collider.gameObject : null; } }
        public ContactPoint[] contacts { get { return m_contacts; } }
    }
}
