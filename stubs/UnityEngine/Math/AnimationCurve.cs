// Stand-in for the Unity engine's AnimationCurve: keys evaluated linearly between neighbours and clamped outside (tangents are ignored).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Keys;

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])Keys.Clone(); }
            set
            {
                Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
                m_Keys = copy;
            }
        }

        private Keyframe[] Keys
        {
            get
            {
                if (m_Keys == null) m_Keys = new Keyframe[0];
                return m_Keys;
            }
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = Keys;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            for (int i = 1; i < k.Length; i++)
            {
                if (time <= k[i].time)
                {
                    float span = k[i].time - k[i - 1].time;
                    if (span <= 0f) return k[i].value;
                    float t = (time - k[i - 1].time) / span;
                    // Keys (0,0) and (2,10) at time 0.5 give t 0.25 and 2.5 on this straight line,
                    // where Unity follows the keys' tangents between them.
                    return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
                }
            }
            return k[k.Length - 1].value;
        }
    }
}
