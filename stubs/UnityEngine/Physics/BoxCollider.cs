// Stand-in for the Unity engine's BoxCollider: a box around the transform, axis-aligned in world space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        Vector3 m_center;
        Vector3 m_size = Vector3.one;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public Vector3 size { get { return m_size; } set { m_size = value; } }

        internal override void GetShape(out bool sphere, out Vector3 center, out Vector3 half)
        {
            sphere = false;
            center = transform.TransformPoint(m_center);
            half = WorldHalfExtents(transform, m_size * 0.5f);
        }
    }
}
