// Stand-in for the Unity engine's UnityEventBase: a plain list of runtime listeners (no persistent inspector calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized in Unity, so a cloned event starts without them.
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> Calls => m_Calls ?? (m_Calls = new List<Delegate>());

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                Calls.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            Calls.RemoveAll(c => c.Equals(call));
        }

        // A snapshot, so listeners may add or remove listeners while the event runs.
        protected Delegate[] GetCalls()
        {
            return Calls.ToArray();
        }
    }
}
