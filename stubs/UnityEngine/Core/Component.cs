// Stand-in for the Unity engine's Component and Behaviour: the parts attached to a GameObject.
using System;
using System.Collections.Generic;
using EngineStub;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awakeCalled;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.m_transform; } }

        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        internal override string GetName() { return m_gameObject.name; }
        internal override void SetName(string value) { m_gameObject.name = value; }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        /// <summary>
        /// Only the generic lookups exist here, all forwarded to the GameObject; Unity also has
        /// overloads that take a Type or a type name.
        /// </summary>
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        // Engine hooks for the built-in components.
        internal virtual void EngineAwake() { }
        internal virtual void EngineUpdate() { }
        internal virtual void EngineOnDestroy() { }

        // A Behaviour counts only while enabled; other components always count.
        internal virtual bool IsEnabledComponent { get { return true; } }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_onEnableCalled;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                Engine.RefreshBehaviour(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }

        internal override bool IsEnabledComponent { get { return m_enabled; } }
    }
}
