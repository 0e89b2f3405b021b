// Part of the engine stand-in: runs coroutines the way the engine's frame loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EngineStub
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Current { get; private set; }

        internal static void Clear() { s_running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName ?? NameOf(routine) };
            c.m_stack.Push(routine);
            s_running.Add(c);
            Advance(c);
            return c;
        }

        static string NameOf(IEnumerator routine)
        {
            string n = routine.GetType().Name;
            int open = n.IndexOf('<'), close = n.IndexOf('>');
            return open >= 0 && close > open ? n.Substring(open + 1, close - open - 1) : n;
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            c.m_stack.Clear();
            s_running.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_done && c.m_stack.Count > 0)
            {
                IEnumerator top = c.m_stack.Peek();
                Coroutine previous = Current;
                Current = c;
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                finally
                {
                    Current = previous;
                }
                if (c.m_done)
                    return;
                if (!more)
                {
                    c.m_stack.Pop();
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                if (wait is Coroutine other && other.m_done)
                    continue;
                if (wait is WaitForSeconds seconds)
                    c.m_resumeTime = Time.time + seconds.m_Seconds;
                c.m_waitingOn = wait;
                c.m_yieldFrame = Time.frameCount;
                return;
            }
            Finish(c);
        }

        static bool Ready(Coroutine c, int phase)
        {
            object w = c.m_waitingOn;
            if (w is WaitForEndOfFrame)
                return phase == 2;
            if (w is WaitForFixedUpdate)
                return phase == 0 && c.m_yieldFrame < Time.frameCount;
            if (phase != 1 || c.m_yieldFrame >= Time.frameCount)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= c.m_resumeTime;
            if (w is Coroutine other)
                return other.m_done;
            if (w is AsyncOperation op)
                return op.isDone;
            return true;
        }

        /// <summary>phase 0: after FixedUpdate, 1: after Update, 2: end of frame.</summary>
        internal static void Tick(int phase)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_done)
                    continue;
                if (c.m_owner == null || !c.m_owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c, phase))
                {
                    c.m_waitingOn = null;
                    Advance(c);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_owner == owner)
                Finish(routine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (ReferenceEquals(c.m_owner, owner))
                    Finish(c);
            }
        }
    }
}
