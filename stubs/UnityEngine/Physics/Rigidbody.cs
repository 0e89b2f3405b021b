// Stand-in for the Unity engine's Rigidbody: plain velocity integration (see Physics.Step), no real physics engine.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 m_velocity;
        Vector3 m_angularVelocity;
        /// <summary>
        /// No public mass property exists in this stub, so the mass stays 1 and Force and Impulse
        /// modes act exactly like Acceleration and VelocityChange; Unity's Rigidbody exposes a
        /// settable mass.
        /// </summary>
        float m_mass = 1f;
        float m_drag;
        float m_angularDrag = 0.05f;
        bool m_useGravity = true;
        bool m_isKinematic;
        float m_maxAngularVelocity = 7f;
        RigidbodyConstraints m_constraints;
        RigidbodyInterpolation m_interpolation;
        /// <summary>
        /// Interpolation and collision detection mode are only stored here; Integrate never reads
        /// them, while Unity uses them to smooth rendering and to test collisions.
        /// </summary>
        CollisionDetectionMode m_collisionDetectionMode;

        // Force and Acceleration modes gather here until the next Physics.Step.
        internal Vector3 m_pendingAcceleration;
        internal Vector3 m_pendingAngularAcceleration;

        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
        public Vector3 angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }
        public float drag { get { return m_drag; } set { m_drag = value; } }
        public float angularDrag { get { return m_angularDrag; } set { m_angularDrag = value; } }
        public bool useGravity { get { return m_useGravity; } set { m_useGravity = value; } }
        public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }
        public float maxAngularVelocity { get { return m_maxAngularVelocity; } set { m_maxAngularVelocity = value; } }
        public RigidbodyConstraints constraints { get { return m_constraints; } set { m_constraints = value; } }
        public RigidbodyInterpolation interpolation { get { return m_interpolation; } set { m_interpolation = value; } }
        public CollisionDetectionMode collisionDetectionMode { get { return m_collisionDetectionMode; } set { m_collisionDetectionMode = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: m_pendingAcceleration += force / m_mass; break;
                case ForceMode.Acceleration: m_pendingAcceleration += force; break;
                case ForceMode.Impulse: m_velocity += force / m_mass; break;
                case ForceMode.VelocityChange: m_velocity += force; break;
            }
        }

        // Inertia is taken as the mass: a plain stand-in, no inertia tensor.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (m_isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: m_pendingAngularAcceleration += torque / m_mass; break;
                case ForceMode.Acceleration: m_pendingAngularAcceleration += torque; break;
                case ForceMode.Impulse: m_angularVelocity += torque / m_mass; break;
                case ForceMode.VelocityChange: m_angularVelocity += torque; break;
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            // The lever arm is measured from transform.position because this stub has no centre of
            // mass, while Unity measures it from the body's world centre of mass.
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        // Full force at the centre, falling off linearly to zero at the radius (radius 0: no falloff).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 center = transform.position;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 delta = center - from;
            float dist = delta.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
                return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = dist > 1e-6f ? delta / dist : Vector3.up;
            AddForce(dir * (explosionForce * scale), mode);
        }

        // Zeroes the components of a world-space position change on frozen axes.
        internal Vector3 ApplyPositionConstraints(Vector3 v)
        {
            if ((m_constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((m_constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((m_constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }

        internal Vector3 ApplyRotationConstraints(Vector3 w)
        {
            if ((m_constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((m_constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((m_constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            return w;
        }

        // One integration step; called by Physics.Step for bodies that are not kinematic.
        internal void Integrate(float dt)
        {
            Vector3 accel = m_pendingAcceleration;
            if (m_useGravity)
                accel += Physics.gravity;
            m_velocity += accel * dt;
            m_velocity *= Mathf.Clamp01(1f - m_drag * dt);
            m_velocity = ApplyPositionConstraints(m_velocity);

            m_angularVelocity += m_pendingAngularAcceleration * dt;
            m_angularVelocity *= Mathf.Clamp01(1f - m_angularDrag * dt);
            m_angularVelocity = ApplyRotationConstraints(m_angularVelocity);
            if (m_angularVelocity.magnitude > m_maxAngularVelocity)
                m_angularVelocity = m_angularVelocity.normalized * m_maxAngularVelocity;

            ClearPending();

            if (m_velocity != Vector3.zero)
                transform.position += m_velocity * dt;
            if (m_angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.Euler(m_angularVelocity * (dt * Mathf.Rad2Deg)) * transform.rotation;
        }

        internal void ClearPending()
        {
            m_pendingAcceleration = Vector3.zero;
            m_pendingAngularAcceleration = Vector3.zero;
        }
    }
}
