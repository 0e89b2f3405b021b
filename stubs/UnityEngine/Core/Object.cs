// Stand-in for the Unity engine's Object: names, instance ids, Instantiate/Destroy and the "destroyed equals null" rule.
using System;
using System.Collections.Generic;
using EngineStub;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_instanceId = ++s_nextId;
        internal bool m_destroyed;
        string m_name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        public int GetInstanceID() { return m_instanceId; }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceId = ++s_nextId;
            copy.m_destroyed = false;
            return copy;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }

        public override int GetHashCode() { return m_instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }

        #endregion

        #region Destroy and find

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            // A child object, or a component on a child, marks its whole root tree as kept, unlike
            // Unity, which only honours root objects and warns for any other.
            go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T t in Engine.FindLive<T>(false))
                return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Engine.FindLive<T>(false)).ToArray();
        }

        #endregion
    }
}
