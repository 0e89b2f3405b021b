// Stand-in for the Unity engine's LineRenderer: keeps its points; nothing is drawn.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        // Replaced on each change, never written in place, so a clone sharing the array is unaffected.
        Vector3[] m_positions = new Vector3[2];

        public int positionCount
        {
            get { return m_positions.Length; }
            set
            {
                Vector3[] next = new Vector3[value < 0 ? 0 : value];
                System.Array.Copy(m_positions, next, System.Math.Min(next.Length, m_positions.Length));
                m_positions = next;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            Vector3[] next = (Vector3[])m_positions.Clone();
            next[index] = position;
            m_positions = next;
        }

        // Sets as many points as both the line and the array have; positionCount stays.
        public void SetPositions(Vector3[] positions)
        {
            if (positions == null)
                return;
            Vector3[] next = (Vector3[])m_positions.Clone();
            System.Array.Copy(positions, next, System.Math.Min(next.Length, positions.Length));
            m_positions = next;
        }
    }
}
