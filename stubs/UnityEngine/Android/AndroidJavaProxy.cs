// Stand-in for the Unity engine's AndroidJavaProxy: the native layer stand-in calls its C# methods by name, as Java would.
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        internal readonly string m_interfaceName;

        public AndroidJavaProxy(string javaInterface)
        {
            m_interfaceName = javaInterface;
        }

        /// <summary>Calls the public instance method of that name whose parameter count matches, like Unity's default.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                {
                    return method.Invoke(this, args) as AndroidJavaObject;
                }
            }
            Debug.LogError("AndroidJavaProxy: no method " + methodName + " on " + GetType().Name + " (" + m_interfaceName + ")");
            return null;
        }
    }
}
