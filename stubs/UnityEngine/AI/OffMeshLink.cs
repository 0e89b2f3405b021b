// Stand-in for the Unity engine's OffMeshLink: a switchable link between navmesh points; no agent ever occupies it.
namespace UnityEngine.AI
{
    public class OffMeshLink : Behaviour
    {
        bool m_activated = true;

        public bool activated { get { return m_activated; } set { m_activated = value; } }

        public bool occupied { get { return false; } }
    }
}
