// Stand-in for the Unity engine's SphereCollider: a sphere in world space, scaled by the largest axis of lossyScale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        Vector3 m_center;
        float m_radius = 0.5f;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public float radius { get { return m_radius; } set { m_radius = value; } }

        internal override void GetShape(out bool sphere, out Vector3 center, out Vector3 half)
        {
            sphere = true;
            center = transform.TransformPoint(m_center);
            Vector3 s = transform.lossyScale;
            float r = m_radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            half = new Vector3(r, r, r);
        }
    }
}
