// Stand-in for the Unity engine's input module: the host's helper that sends a tap's pointer events to a GameObject (not a Unity API).
namespace UnityEngine.EventSystems
{
    public static class PointerSim
    {
        // What EventSystem.IsPointerOverGameObject() answers; the host sets it.

        private static PointerEventData NewData(GameObject go)
        {
            Vector3 p = go.transform.position;
            var data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                pointerId = -1,
                position = new Vector2(p.x, p.y),
                pressPosition = new Vector2(p.x, p.y),
                clickCount = 1,
                pointerEnter = go
            };
            return data;
        }

        // A tap on go: pointer down, up and click, routed like Unity's input module (to the first handler from go upwards;
        // the click goes out only when the same object takes the press and the click). Returns whether anything handled it.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = NewData(go);

            GameObject press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            bool handled = press != null;
            if (press == null)
            {
                press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            }
            data.pointerPress = press;

            if (press != null && ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler))
            {
                handled = true;
            }
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (press != null && press == clickHandler && ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler))
            {
                handled = true;
            }
            return handled;
        }

        // A finger put down on go and held (steering buttons).
        public static bool Down(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = NewData(go);
            GameObject press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            return press != null;
        }

        // The finger lifted from go.
        public static bool Up(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = NewData(go);
            data.pointerPress = ExecuteEvents.GetEventHandler<IPointerUpHandler>(go);
            return ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler) != null;
        }
    }
}
