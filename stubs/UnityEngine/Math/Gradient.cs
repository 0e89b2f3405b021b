// Stand-in for the Unity engine's Gradient: nothing sets its keys here, so it is the engine's default, plain white.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        public Color Evaluate(float time)
        {
            return Color.white;
        }
    }
}
