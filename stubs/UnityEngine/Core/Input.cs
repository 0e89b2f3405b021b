// Stand-in for the Unity engine's Input: the mouse and keys as the start sets them for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] s_held = new bool[3];
        static readonly bool[] s_down = new bool[3];
        static readonly bool[] s_up = new bool[3];
        static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// This only stores the flag, and no touch input exists in this stub.
        /// </summary>
        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButton(int button) { return s_held[button]; }
        public static bool GetMouseButtonDown(int button) { return s_down[button]; }
        public static bool GetMouseButtonUp(int button) { return s_up[button]; }

        public static bool GetKey(KeyCode key) { return s_keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }

        internal static void SetMouse(int button, bool down)
        {
            if (s_held[button] == down)
                return;
            s_held[button] = down;
            if (down)
                s_down[button] = true;
            else
                s_up[button] = true;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && s_keysHeld.Add(key))
                s_keysDown.Add(key);
            else if (!down && s_keysHeld.Remove(key))
                s_keysUp.Add(key);
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
                s_down[i] = s_up[i] = false;
            s_keysDown.Clear();
            s_keysUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++)
                s_held[i] = false;
            s_keysHeld.Clear();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }
    }
}
