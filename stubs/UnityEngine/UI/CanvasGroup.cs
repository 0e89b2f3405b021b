// Stand-in for the Unity engine's CanvasGroup: alpha and the interactable/blocksRaycasts flags (Selectable honours interactable).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }
}
