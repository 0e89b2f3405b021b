// Stand-in for the Unity engine's Collider: a world-space box (or sphere, see SphereCollider) for Physics; a bare Collider is a unit box.
namespace UnityEngine
{
    public class Collider : Component
    {
        // Collider is not a Behaviour in Unity, but it has enabled.
        bool m_enabled = true;
        bool m_isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        public Bounds bounds
        {
            get
            {
                bool sphere;
                Vector3 center, half;
                GetShape(out sphere, out center, out half);
                return new Bounds(center, half * 2f);
            }
        }

        internal override bool IsEnabledComponent { get { return m_enabled; } }

        // World shape: a box (center, half extents, axis-aligned) or a sphere (center, radius in half.x).
        internal virtual void GetShape(out bool sphere, out Vector3 center, out Vector3 half)
        {
            sphere = false;
            center = transform.position;
            half = WorldHalfExtents(transform, Vector3.one * 0.5f);
        }

        // Axis-aligned half extents in world space of a local box with the given half size (scaled, then rotated).
        internal static Vector3 WorldHalfExtents(Transform t, Vector3 localHalf)
        {
            Vector3 s = t.lossyScale;
            float hx = Mathf.Abs(localHalf.x * s.x);
            float hy = Mathf.Abs(localHalf.y * s.y);
            float hz = Mathf.Abs(localHalf.z * s.z);
            Vector3 ax = t.TransformDirection(Vector3.right);
            Vector3 ay = t.TransformDirection(Vector3.up);
            Vector3 az = t.TransformDirection(Vector3.forward);
            return new Vector3(
                Mathf.Abs(ax.x) * hx + Mathf.Abs(ay.x) * hy + Mathf.Abs(az.x) * hz,
                Mathf.Abs(ax.y) * hx + Mathf.Abs(ay.y) * hy + Mathf.Abs(az.y) * hz,
                Mathf.Abs(ax.z) * hx + Mathf.Abs(ay.z) * hy + Mathf.Abs(az.z) * hz);
        }
    }
}
