// Part of the engine stand-in: the serializer's rules - which fields the engine keeps, and that such fields of
// serializable classes, arrays and lists are never null on a new component.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EngineStub
{
    internal static class Serializer
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                    yield return f;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized)
                return false;
            return f.IsPublic || f.IsDefined(typeof(UnityEngine.SerializeField), true);
        }

        internal static bool IsSerializableClass(Type t)
        {
            if (t.IsArray || t.IsValueType || t == typeof(string) || t.IsAbstract || t.IsInterface)
                return false;
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(UnityEngine.Object).IsAssignableFrom(t))
                return false;
            // Any List<T> qualifies here, so even a null List<List<int>> field gets an empty list;
            // Unity does not serialize nested lists and leaves such a field null.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return true;
            string ns = t.Namespace ?? "";
            return t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System");
        }

        internal static void FillEmptyFields(object target) { Fill(target, 0); }

        static void Fill(object target, int depth)
        {
            if (depth > 7)
                return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!IsSerialized(f) || f.GetValue(target) != null)
                    continue;
                Type t = f.FieldType;
                object value = null;
                // Jagged arrays such as int[][] get an empty array here too; Unity does not
                // serialize them and leaves them null.
                if (t.IsArray && t.GetArrayRank() == 1)
                    value = Array.CreateInstance(t.GetElementType(), 0);
                else if (IsSerializableClass(t))
                {
                    // As the engine does, a class without a parameterless constructor is made without one.
                    value = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                        ? Activator.CreateInstance(t, true)
                        : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
                    if (!(value is System.Collections.IList))
                        Fill(value, depth + 1);
                }
                if (value != null)
                    f.SetValue(target, value);
            }
        }
    }
}
