// Stand-in for the Unity engine's Camera: an on/off switch with its settings; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in EngineStub.Engine.All<Camera>())
                {
                    if (c.CompareTag("MainCamera"))
                        return c;
                    if (first == null)
                        first = c;
                }
                return first;
            }
        }
    }
}
