// Stand-in for the Unity engine's AnimationState: the play position of one clip on an Animation component.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal Animation m_owner;
        internal float m_time;
        internal bool m_enabled;
        internal bool m_inclusiveStart;
        internal int m_playId;

        public string name;
        /// <summary>
        /// A writable field here; Unity's AnimationState.clip is read-only.
        /// </summary>
        public AnimationClip clip;
        public float speed = 1f;
        public float weight;
        public WrapMode wrapMode = WrapMode.Default;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_owner = owner;
            this.clip = clip;
            this.name = name;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        internal AnimationState CopyFor(Animation owner)
        {
            AnimationState copy = (AnimationState)MemberwiseClone();
            copy.m_owner = owner;
            return copy;
        }

        public float length { get { return clip != null ? clip.length : 0f; } }

        public float time
        {
            get { return m_time; }
            set { m_time = value; m_inclusiveStart = false; }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (value && !m_enabled)
                    m_inclusiveStart = true;
                m_enabled = value;
                // Here enabling also sets weight to 1 and disabling sets it to 0; Unity's enabled
                // leaves weight alone.
                weight = value ? 1f : 0f;
            }
        }

        // The wrap mode in effect: the state's, else the component's, else Once.
        internal WrapMode EffectiveWrap
        {
            get
            {
                WrapMode w = wrapMode;
                if (w == WrapMode.Default && m_owner != null)
                    w = m_owner.wrapMode;
                return w == WrapMode.Default ? WrapMode.Once : w;
            }
        }
    }
}
