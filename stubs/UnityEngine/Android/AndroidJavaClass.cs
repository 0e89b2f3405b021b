// Stand-in for the Unity engine's AndroidJavaClass: a Java class by name, resolved by the native layer stand-in (stubs/Native).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null)
        {
        }
    }
}
