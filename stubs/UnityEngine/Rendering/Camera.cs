// Stand-in for the Unity engine's Camera: an on/off switch with its settings; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera tagged MainCamera, else the first enabled camera.
    }
}
