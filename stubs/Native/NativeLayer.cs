// Stand-in for the phone's Java side: classes by name, "com.unity3d.player.UnityPlayer".currentActivity is the game's activity stand-in.
using UnityEngine;

namespace NativeStandIn
{
    internal static class NativeLayer
    {
        internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";

        /// <summary>The one activity of the process (the game's ads and billing bridge).</summary>
        internal static readonly GameActivity Activity = new GameActivity();

        internal static object GetStatic(string className, string fieldName)
        {
            if (className == UnityPlayerClass && fieldName == "currentActivity")
            {
                return new AndroidJavaObject(GameActivity.ClassName, Activity);
            }
            Debug.LogError("Native stand-in: no static field " + className + "." + fieldName);
            return null;
        }

        internal static void Call(AndroidJavaObject obj, string methodName, object[] args)
        {
            GameActivity activity = obj.m_target as GameActivity;
            if (activity == null)
            {
                Debug.LogError("Native stand-in: no object behind " + obj.m_className + " for " + methodName);
                return;
            }

            switch (methodName)
            {
                case "setListener":
                    activity.setListener((AndroidJavaProxy)args[0]);
                    break;
                case "receiveUnityMessage":
                    activity.receiveUnityMessage((string)args[0]);
                    break;
                default:
                    // An unknown method is only logged and skipped here; Unity's
                    // AndroidJavaObject.Call throws an AndroidJavaException when the Java method
                    // does not exist.
                    Debug.LogError("Native stand-in: no method " + obj.m_className + "." + methodName);
                    break;
            }
        }
    }
}
