// Stand-in for the Unity engine's legacy Animation component: plays named clips in time and sends their events; nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        AnimationClip m_clip;
        // Plain list of states; each state knows its owner, so a clone that shares the list makes its own copy.
        List<AnimationState> m_states = new List<AnimationState>();
        bool m_started;
        bool m_touched;
        int m_nextPlayId;

        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;

        public AnimationClip clip
        {
            get { return m_clip; }
            set
            {
                m_clip = value;
                // Unity lists the default clip among the states; keep it playable by name.
                if (value != null && Find(value.name) == null)
                    States.Add(new AnimationState(this, value, value.name));
            }
        }

        List<AnimationState> States
        {
            get
            {
                if (m_states == null)
                    m_states = new List<AnimationState>();
                for (int i = 0; i < m_states.Count; i++)
                {
                    if (!ReferenceEquals(m_states[i].m_owner, this))
                    {
                        List<AnimationState> own = new List<AnimationState>(m_states.Count);
                        for (int j = 0; j < m_states.Count; j++)
                            own.Add(m_states[j].CopyFor(this));
                        m_states = own;
                        break;
                    }
                }
                return m_states;
            }
        }

        AnimationState Find(string name)
        {
            List<AnimationState> states = States;
            for (int i = 0; i < states.Count; i++)
            {
                if (states[i].name == name)
                    return states[i];
            }
            return null;
        }

        public AnimationState this[string name] { get { return Find(name); } }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                    return false;
                List<AnimationState> states = States;
                for (int i = 0; i < states.Count; i++)
                {
                    if (states[i].m_enabled)
                        return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.m_enabled && isActiveAndEnabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
                return;
            AnimationState existing = Find(newName);
            if (existing != null)
                States.Remove(existing);
            States.Add(new AnimationState(this, clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s != null ? s.clip : null;
        }

        public bool Play()
        {
            if (m_clip == null)
                return false;
            return Play(m_clip.name);
        }

        // Plays the named state and stops the others; a state already playing keeps its time.
        public bool Play(string animation)
        {
            m_touched = true;
            AnimationState target = Find(animation);
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (!isActiveAndEnabled)
                return false;
            List<AnimationState> states = States;
            for (int i = 0; i < states.Count; i++)
            {
                if (states[i] != target && states[i].m_enabled)
                    StopState(states[i]);
            }
            if (!target.m_enabled)
            {
                target.enabled = true;
                target.m_playId = ++m_nextPlayId;
            }
            target.weight = 1f;
            return true;
        }

        // No blending here: the target plays at once like Play.

        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            m_touched = true;
            List<AnimationState> states = States;
            for (int i = 0; i < states.Count; i++)
                StopState(states[i]);
        }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States).GetEnumerator(); }

        static void StopState(AnimationState s)
        {
            s.m_enabled = false;
            s.weight = 0f;
            s.m_time = 0f;
            s.m_inclusiveStart = false;
        }

        internal override void EngineUpdate()
        {
            if (!m_started)
            {
                m_started = true;
                if (playAutomatically && !m_touched && m_clip != null)
                    Play();
            }

            List<AnimationState> playing = new List<AnimationState>();
            foreach (AnimationState s in States)
            {
                if (s.m_enabled)
                    playing.Add(s);
            }
            float dt = Time.deltaTime;
            for (int i = 0; i < playing.Count; i++)
            {
                if (playing[i].m_enabled && ReferenceEquals(playing[i].m_owner, this))
                    Advance(playing[i], dt);
            }
        }

        void Advance(AnimationState s, float dt)
        {
            float step = dt * s.speed;
            if (step <= 0f)
            {
                if (step < 0f)
                    s.m_time = Mathf.Max(0f, s.m_time + step);
                return;
            }
            int playId = s.m_playId;
            float prev = s.m_time < 0f ? 0f : s.m_time;
            float next = prev + step;
            bool inclusive = s.m_inclusiveStart;
            s.m_inclusiveStart = false;
            float len = s.length;
            WrapMode wrap = s.EffectiveWrap;

            if (next < len)
            {
                s.m_time = next;
                FireEvents(s, prev, next, inclusive, playId);
                return;
            }

            // PingPong runs here like Loop, restarting at 0 each lap; Unity plays a PingPong clip
            // backward on every other pass.
            if ((wrap == WrapMode.Loop || wrap == WrapMode.PingPong) && len > 0f)
            {
                s.m_time = next % len;
                if (!FireEvents(s, prev, len, inclusive, playId))
                    return;
                int laps = 0;
                while (next >= len && laps < 100)
                {
                    next -= len;
                    laps++;
                    float end = next < len ? next : len;
                    // The moment at the clip's end is the loop's start: events at 0 fire there, once.
                    if (!FireEvents(s, 0f, end, true, playId))
                        return;
                }
                return;
            }

            if (wrap == WrapMode.ClampForever)
            {
                s.m_time = len;
                FireEvents(s, prev, len, inclusive, playId);
                return;
            }

            // Once: fire up to the end, then the state stops and rewinds.
            s.m_time = len;
            if (FireEvents(s, prev, len, inclusive, playId))
                StopState(s);
        }

        // Sends the events in (from, to] ([from, to] when inclusive). False if an event replayed or stopped the state.
        bool FireEvents(AnimationState s, float from, float to, bool inclusive, int playId)
        {
            if (s.clip == null)
                return true;
            AnimationEvent[] events = s.clip.EventsNoCopy;
            for (int i = 0; i < events.Length; i++)
            {
                AnimationEvent e = events[i];
                bool after = inclusive ? e.time >= from : e.time > from;
                if (!after || e.time > to)
                    continue;
                if (!string.IsNullOrEmpty(e.functionName))
                    EngineStub.Engine.Send(gameObject, e.functionName, e.Parameter);
                if (!s.m_enabled || s.m_playId != playId || this == null || !ReferenceEquals(States, m_states) || !m_states.Contains(s))
                    return false;
            }
            return true;
        }
    }
}
