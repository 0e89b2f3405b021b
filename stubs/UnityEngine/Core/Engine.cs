// The engine stand-in's host: keeps the live objects, runs the frame loop and the messages, loads the scenes that
// the start registers and serves the assets it registers to Resources. The start (example/) drives it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EngineStub
{
    public static class Engine
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, UnityEngine.Object>> s_resources = new List<KeyValuePair<string, UnityEngine.Object>>();
        static readonly List<KeyValuePair<UnityEngine.Object, float>> s_destroyQueue = new List<KeyValuePair<UnityEngine.Object, float>>();
        static string s_pendingScene;
        static AsyncOperation s_pendingOperation;
        static int s_loading;

        internal static bool CreatingAssets;

        /// <summary>Set by Application.Quit; the start ends its loop.</summary>
        public static bool QuitRequested;

        public static string ActiveScene { get; private set; }

        #region Registration (the start)

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        public static void RegisterResource(string path, UnityEngine.Object asset)
        {
            if (asset is GameObject go)
                go.m_isAsset = true;
            s_resources.Add(new KeyValuePair<string, UnityEngine.Object>(path, asset));
        }

        /// <summary>Builds a prefab: an inactive-in-the-world template that Instantiate copies and no message reaches.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            bool before = CreatingAssets;
            CreatingAssets = true;
            try
            {
                GameObject go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally
            {
                CreatingAssets = before;
            }
        }

        internal static IEnumerable<UnityEngine.Object> ResourcesAt(string path, bool withChildren)
        {
            foreach (var pair in s_resources)
            {
                if (pair.Key == path || (withChildren && pair.Key.StartsWith(path + "/")))
                    yield return pair.Value;
            }
        }

        #endregion

        #region Running (the start)

        /// <summary>Loads the first scene at once, as the engine does at launch.</summary>
        public static void Boot(string scene)
        {
            LoadNow(scene);
        }

        public static void Step()
        {
            Time.Advance();
            RunStarts();
            // FixedUpdate, the fixed-step coroutines and the physics step run exactly once per
            // frame here, using the frame's deltaTime, and are skipped when deltaTime is zero;
            // Unity instead runs them at fixedDeltaTime intervals, which can mean zero or several
            // times in one frame.
            if (Time.deltaTime > 0f)
            {
                CallAll("FixedUpdate");
                Coroutines.Tick(0);
                Physics.Step(Time.deltaTime);
            }
            CallAll("Update");
            Coroutines.Tick(1);
            foreach (Component c in LiveComponents())
            {
                if (!c.m_destroyed && c.gameObject.activeInHierarchy && c.IsEnabledComponent)
                    c.EngineUpdate();
            }
            CallAll("LateUpdate");
            Coroutines.Tick(2);
            ProcessDestroyQueue();
            Input.EndFrame();
            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                AsyncOperation op = s_pendingOperation;
                s_pendingScene = null;
                s_pendingOperation = null;
                LoadNow(scene);
                op.isDone = true;
            }
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.FrameStep));
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        /// <summary>The phone sends the app to the background (true) or back (false): OnApplicationPause to every script.</summary>
        public static void Pause(bool paused)
        {
            foreach (Component c in LiveComponents())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awakeCalled)
                    Messages.Invoke(mb, "OnApplicationPause", paused);
            }
        }

        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

        public static void SetMouseButton(int button, bool down) { Input.SetMouse(button, down); }

        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

        /// <summary>Destroys every object and clears the engine's state (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                // Registered Resources (assets) outlive a reset, as the start registers them once a process.
                if (!go.m_destroyed && !go.m_isAsset && go.transform.parent == null)
                    DestroyNow(go);
            }
            s_objects.Clear();
            s_destroyQueue.Clear();
            s_pendingScene = null;
            s_pendingOperation = null;
            s_loading = 0;
            Coroutines.Clear();
            QuitRequested = false;
            ActiveScene = null;
            Time.Reset();
            Input.Reset();
        }

        #endregion

        #region Scenes

        internal static AsyncOperation RequestScene(string name)
        {
            if (name == null || !s_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return new AsyncOperation();
            }
            s_pendingScene = name;
            s_pendingOperation = s_pendingOperation ?? new AsyncOperation();
            return s_pendingOperation;
        }

        static void LoadNow(string name)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.IsLive && go.transform.parent == null && !go.m_dontDestroyOnLoad)
                    DestroyNow(go);
            }
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0f;
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return;
            }
            s_loading++;
            try
            {
                build();
            }
            finally
            {
                s_loading--;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.IsLive && go.transform.parent == null)
                    RefreshActivation(go);
            }
        }

        #endregion

        #region Objects

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.IsLive)
                    yield return go;
            }
        }

        static List<Component> LiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in s_objects)
            {
                if (go.IsLive)
                    list.AddRange(go.m_components);
            }
            return list;
        }

        internal static IEnumerable<T> FindLive<T>(bool includeInactive) where T : UnityEngine.Object
        {
            foreach (UnityEngine.Object o in FindLive(typeof(T), includeInactive))
                yield return (T)o;
        }

        internal static IEnumerable<UnityEngine.Object> FindLive(Type type, bool includeInactive)
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                        yield return c;
                }
            }
        }

        /// <summary>All live components of type T on active objects, enabled where they can be switched off.</summary>
        internal static IEnumerable<T> All<T>()
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is T t && !c.m_destroyed && c.IsEnabledComponent)
                        yield return t;
                }
            }
        }

        /// <summary>Calls a message on every script of the object; true when one of them has it.</summary>
        internal static bool Send(GameObject go, string method, object arg)
        {
            bool found = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed)
                    continue;
                var m = Messages.Find(c.GetType(), method, arg != null);
                if (m == null)
                    continue;
                found = true;
                Messages.Call(c, m, arg);
            }
            return found;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (s_loading == 0 && c.gameObject.IsLive)
                Apply(c.gameObject, false);
        }

        /// <summary>Runs Awake, OnEnable and OnDisable where the active state of the object's tree changed.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (s_loading > 0 || go == null || !go.IsLive)
                return;
            Apply(go, true);
        }

        /// <summary>A behaviour switched on or off: its own OnEnable/OnDisable only, as in Unity.</summary>
        internal static void RefreshBehaviour(Behaviour b)
        {
            if (s_loading > 0 || b.m_destroyed || !b.m_awakeCalled || !b.gameObject.IsLive)
                return;
            bool on = b.m_enabled && b.gameObject.activeInHierarchy;
            if (on == b.m_onEnableCalled)
                return;
            b.m_onEnableCalled = on;
            if (b is MonoBehaviour)
                Messages.Invoke(b, on ? "OnEnable" : "OnDisable", null);
        }

        static void Apply(GameObject go, bool recursive)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed || go.m_destroyed)
                    continue;
                bool active = go.activeInHierarchy;
                if (active && !c.m_awakeCalled)
                {
                    c.m_awakeCalled = true;
                    c.EngineAwake();
                    if (c is MonoBehaviour)
                        Messages.Invoke(c, "Awake", null);
                    active = go.activeInHierarchy;
                }
                Behaviour b = c as Behaviour;
                if (b == null || b.m_destroyed)
                    continue;
                if (active && b.m_enabled && !b.m_onEnableCalled)
                {
                    b.m_onEnableCalled = true;
                    if (b is MonoBehaviour)
                        Messages.Invoke(b, "OnEnable", null);
                }
                else if ((!active || !b.m_enabled) && b.m_onEnableCalled)
                {
                    b.m_onEnableCalled = false;
                    if (b is MonoBehaviour mb)
                    {
                        if (!active)
                            Coroutines.StopAll(mb);
                        Messages.Invoke(b, "OnDisable", null);
                    }
                }
            }
            if (!recursive || go.m_destroyed)
                return;
            foreach (Transform child in go.transform.m_children.ToArray())
                Apply(child.gameObject, true);
        }

        static void RunStarts()
        {
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_startCalled || !mb.m_awakeCalled || mb.m_destroyed || !mb.m_enabled || !mb.gameObject.activeInHierarchy)
                    continue;
                mb.m_startCalled = true;
                object result = Messages.Invoke(mb, "Start", null);
                if (result is System.Collections.IEnumerator routine)
                    Coroutines.Start(mb, routine, "Start");
            }
        }

        static void CallAll(string message)
        {
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.m_startCalled || mb.m_destroyed || !mb.m_enabled || !mb.gameObject.activeInHierarchy)
                    continue;
                var m = Messages.Find(mb.GetType(), message, false);
                if (m != null)
                    Messages.Call(mb, m, null);
            }
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(UnityEngine.Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<UnityEngine.Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            foreach (var entry in s_destroyQueue.ToArray())
            {
                if (entry.Value > Time.time + 0.0001f)
                    continue;
                s_destroyQueue.Remove(entry);
                if (!entry.Key.m_destroyed)
                    DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            if (obj is GameObject go)
            {
                DestroyTree(go);
                Transform parent = go.transform.m_parent;
                if (parent != null)
                    parent.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_destroyed)
                return;
            foreach (Transform child in go.transform.m_children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.m_components.ToArray())
                DestroyComponent(c);
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
                return;
            if (c is Behaviour b && b.m_onEnableCalled)
            {
                b.m_onEnableCalled = false;
                if (b is MonoBehaviour)
                    Messages.Invoke(b, "OnDisable", null);
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                if (mb.m_awakeCalled)
                    Messages.Invoke(mb, "OnDestroy", null);
            }
            c.EngineOnDestroy();
            c.m_destroyed = true;
        }

        #endregion
    }
}
