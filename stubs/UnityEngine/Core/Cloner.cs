// Part of the engine stand-in: Instantiate. Copies a GameObject tree with its components; references inside the
// copied tree point at the copy, references outside it stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EngineStub
{
    internal static class Cloner
    {
        static readonly Assembly s_engineAssembly = typeof(Cloner).Assembly;

        internal static UnityEngine.Object Clone(UnityEngine.Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return original.ShallowCopy();

            var map = new Dictionary<object, object>(new ReferenceComparer());
            bool wasCreatingAssets = Engine.CreatingAssets;
            Engine.CreatingAssets = false;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
            }
            finally
            {
                Engine.CreatingAssets = wasCreatingAssets;
            }
            copy.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            }
            Transform t = copy.transform;
            if (parent != null)
                t.SetParent(parent, position.HasValue);
            if (position.HasValue)
                t.position = position.Value;
            if (rotation.HasValue)
                t.rotation = rotation.Value;
            Engine.RefreshActivation(copy);
            return (UnityEngine.Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            Type[] extra = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject go = new GameObject(source.name, extra);
            go.tag = source.tag;
            go.layer = source.layer;
            go.isStatic = source.isStatic;
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            CopyTransform(source.transform, go.transform);
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                if (c is Behaviour b)
                    ((Behaviour)nc).m_enabled = b.m_enabled;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_parent = go.transform;
                go.transform.m_children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyTransform(Transform from, Transform to)
        {
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
                rt.anchoredPosition = rf.anchoredPosition;
                rt.sizeDelta = rf.sizeDelta;
                rt.pivot = rf.pivot;
            }
        }

        static bool IsEngineField(FieldInfo f)
        {
            Type d = f.DeclaringType;
            return d == typeof(UnityEngine.Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour);
        }

        /// <summary>Built-in components keep all their state; game scripts keep what the engine serializes.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serializer.Fields(from.GetType()))
            {
                if (f.IsStatic || IsEngineField(f))
                    continue;
                bool engineType = f.DeclaringType.Assembly == s_engineAssembly;
                if (!engineType && !Serializer.IsSerialized(f))
                    continue;
                object value = f.GetValue(from);
                if (!engineType && value is Delegate)
                    continue;
                f.SetValue(to, CopyValue(value, map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType)
                return value;
            object mapped;
            if (map.TryGetValue(value, out mapped))
                return mapped;
            if (value is UnityEngine.Object)
                return value;
            if (value is Delegate d)
                return Rebind(d, map);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                // Dictionaries reached here are copied entry by entry with their keys unchanged;
                // Unity's serializer does not serialize dictionary fields, so a Unity clone would
                // not carry them.
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry e in dict)
                    copy[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            if (Serializer.IsSerializableClass(t) || t.Assembly == s_engineAssembly)
            {
                object copy = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
                // The copy is registered before its fields are filled, so fields that share one
                // serializable object also share one copy, and cycles stop here; Unity without
                // SerializeReference gives each field its own copy.
                map[value] = copy;
                foreach (FieldInfo f in Serializer.Fields(t))
                {
                    if (!f.IsStatic)
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }

        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                object target;
                Delegate part = single.Target != null && map.TryGetValue(single.Target, out target)
                    ? Delegate.CreateDelegate(single.GetType(), target, single.Method)
                    : single;
                result = Delegate.Combine(result, part);
            }
            return result;
        }

        class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
