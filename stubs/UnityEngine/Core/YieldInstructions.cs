// Stand-in for the Unity engine's yield instructions: what a coroutine may wait on.
using System;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal System.Collections.Generic.Stack<System.Collections.IEnumerator> m_stack = new System.Collections.Generic.Stack<System.Collections.IEnumerator>();
        internal System.Collections.IEnumerator m_root;
        internal string m_methodName;
        internal object m_waitingOn;
        internal float m_resumeTime;
        internal bool m_done;
        internal int m_yieldFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        /// <summary>
        /// No constructor sets m_until, so it stays 0 and this never waits, unlike Unity's, which
        /// takes seconds.
        /// </summary>
        readonly float m_until;
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        /// <summary>
        /// No constructor sets m_predicate, unlike Unity's, which takes a Func&lt;bool&gt;.
        /// </summary>
        readonly Func<bool> m_predicate;
        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
