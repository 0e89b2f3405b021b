// Stand-in for the Unity engine's EventSystem: holds `current`, the drag threshold and the selection; no input processing (PointerSim sends the events).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        [SerializeField] private int m_DragThreshold = 10;

        public static EventSystem current
        {
            get { return s_Current; }
            set { s_Current = value; }
        }

        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        // The host decides whether the pointer is over UI (PointerSim.OverGameObject).

        protected virtual void OnEnable()
        {
            s_Current = this;
        }

        protected virtual void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
        }
    }
}
