// Stand-in for the Unity engine's legacy AnimationClip: a named length with a wrap mode and events; it animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        float m_length;
        AnimationEvent[] m_events = new AnimationEvent[0];

        public AnimationClip() { }

        // Read-only in Unity (it comes from the curves); settable here so the start can give a clip its length.
        public float length
        {
            get { return m_length; }
            set { m_length = value < 0f ? 0f : value; }
        }

        public WrapMode wrapMode = WrapMode.Default;

        internal AnimationEvent[] EventsNoCopy { get { return m_events; } }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null)
                return;
            List<AnimationEvent> list = new List<AnimationEvent>(m_events);
            list.Add(evt);
            m_events = list.ToArray();
            SortEvents();
        }

        void SortEvents()
        {
            // Stable sort by time, so events at the same time keep the order they were added in.
            List<AnimationEvent> list = new List<AnimationEvent>(m_events);
            for (int i = 1; i < list.Count; i++)
            {
                AnimationEvent e = list[i];
                int j = i - 1;
                while (j >= 0 && list[j].time > e.time)
                {
                    list[j + 1] = list[j];
                    j--;
                }
                list[j + 1] = e;
            }
            m_events = list.ToArray();
        }

        // No curves are kept, so sampling changes nothing visible.
        public void SampleAnimation(GameObject go, float time) { }
    }
}
