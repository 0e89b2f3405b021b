// Stand-in for the Unity engine's SpriteRenderer: a Renderer holding a sprite and a tint.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }
}
