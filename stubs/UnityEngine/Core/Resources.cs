// Stand-in for the Unity engine's Resources: returns the assets that the start registered by path.
using System;
using System.Collections.Generic;
using EngineStub;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            foreach (Object o in Engine.ResourcesAt(path, false))
            {
                if (type.IsInstanceOfType(o))
                    return o;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.ResourcesAt(path, true))
            {
                if (o is T t)
                    list.Add(t);
            }
            return list.ToArray();
        }
    }
}
