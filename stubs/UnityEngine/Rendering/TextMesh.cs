// Stand-in for the Unity engine's TextMesh: 3D text kept as a string and a colour.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
