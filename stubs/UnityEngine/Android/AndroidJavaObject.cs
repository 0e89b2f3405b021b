// Stand-in for the Unity engine's AndroidJavaObject: calls go to the native layer stand-in (stubs/Native) instead of Java.
using NativeStandIn;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string m_className;
        internal readonly object m_target;

        internal AndroidJavaObject(string className, object target)
        {
            m_className = className;
            m_target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            NativeLayer.Call(this, methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)NativeLayer.GetStatic(m_className, fieldName);
        }
    }
}
