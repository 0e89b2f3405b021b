// Stand-in for the Unity engine's AnimationEvent: a function name sent as a message at a time of a clip.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;

        public AnimationEvent() { }

        // The argument sent with the message: the parameter that is set, or null.
        internal object Parameter
        {
            get
            {
                if (!ReferenceEquals(objectReferenceParameter, null))
                    return objectReferenceParameter;
                if (!string.IsNullOrEmpty(stringParameter))
                    return stringParameter;
                if (intParameter != 0)
                    return intParameter;
                if (floatParameter != 0f)
                    return floatParameter;
                return null;
            }
        }
    }
}
