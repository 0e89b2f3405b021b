// Stand-in for the Unity engine's UnityEngine.Networking namespace: src only names it in a using (UnityWebRequest is not called).
namespace UnityEngine.Networking
{
    /// <summary>Holds the namespace in the assembly (a namespace without types does not exist for other assemblies).</summary>
    internal static class NamespaceAnchor
    {
    }
}
