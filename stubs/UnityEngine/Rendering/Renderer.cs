// Stand-in for the Unity engine's Renderer: an on/off switch with materials; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_sharedMaterials = new Material[0];
        // The renderer that made the instanced material; a clone makes its own on first access.
        Renderer m_instanceOwner;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
            set
            {
                Material[] next = m_sharedMaterials.Length > 0 ? (Material[])m_sharedMaterials.Clone() : new Material[1];
                next[0] = value;
                m_sharedMaterials = next;
                m_instanceOwner = null;
            }
        }

        // Reading material gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                Instance();
                return m_sharedMaterials[0];
            }
            set { sharedMaterial = value; }
        }

        void Instance()
        {
            if (ReferenceEquals(m_instanceOwner, this) && m_sharedMaterials.Length > 0)
                return;
            if (m_sharedMaterials.Length == 0)
                m_sharedMaterials = new Material[1];
            Material[] next = new Material[m_sharedMaterials.Length];
            for (int i = 0; i < next.Length; i++)
            {
                Material src = m_sharedMaterials[i];
                Material copy = src != null ? new Material(src) : new Material(Shader.Find("Standard"));
                copy.name = (src != null ? src.name : "Default-Material") + " (Instance)";
                next[i] = copy;
            }
            m_sharedMaterials = next;
            m_instanceOwner = this;
        }
    }
}
