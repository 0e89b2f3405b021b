// Part of the engine stand-in: finds and calls the messages (Awake, Update, OnTriggerEnter...) of game scripts by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EngineStub
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_cache = new Dictionary<(Type, string, bool), MethodInfo>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument);
            MethodInfo found;
            if (s_cache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int count = m.GetParameters().Length;
                    if (count == 0 && none == null)
                        none = m;
                    else if (count == 1 && one == null)
                        one = m;
                }
                found = withArgument ? (one ?? none) : (none ?? one);
                if (found != null)
                    break;
            }
            s_cache[key] = found;
            return found;
        }

        /// <summary>Calls the message on one component; an exception is logged, as the engine does, and the frame goes on.</summary>
        internal static object Invoke(Component target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null);
            if (m == null)
                return null;
            return Call(target, m, arg);
        }

        internal static object Call(Component target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            if (args != null && args[0] != null && !ps[0].ParameterType.IsInstanceOfType(args[0]))
                return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
