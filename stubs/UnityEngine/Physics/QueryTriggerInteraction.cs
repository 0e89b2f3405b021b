// Stand-in for the Unity engine's QueryTriggerInteraction: whether a physics query hits trigger colliders.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }
}
