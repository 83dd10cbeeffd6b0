// The host side of the engine stand-in (no Unity counterpart): EngineHost drives scenes, prefabs and the frame loop,
// and sends Unity's messages (Awake, OnEnable, Start, Update, ...) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class EngineHost {
        internal static bool s_AssetMode;
        internal static GameObject s_ConstructingFor;
        internal static List<MonoBehaviour> s_Deferred;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        static string s_PendingScene;
        static float s_FixedAccumulator;
        static int s_Order;

        public static bool QuitRequested { get; internal set; }

        // ---------------- host API ----------------

        public static void RegisterScene(string name, Action build) {
            s_Scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build) {
            bool prevAsset = s_AssetMode;
            List<MonoBehaviour> prevDeferred = s_Deferred;
            s_AssetMode = true;
            s_Deferred = null;
            GameObject root;
            try {
                root = build();
            } finally {
                s_AssetMode = prevAsset;
                s_Deferred = prevDeferred;
            }
            s_Prefabs[path] = root;
        }

        internal static GameObject GetPrefab(string path) {
            GameObject go;
            return s_Prefabs.TryGetValue(path, out go) && !go.m_Destroyed ? go : null;
        }

        public static void LoadScene(string name) {
            DoLoadScene(name);
        }

        internal static void RequestLoad(string name) {
            s_PendingScene = name;
        }

        public static void PressKey(KeyCode key) {
            Input.Press(key);
        }

        public static void SetPersistentDataPath(string path) {
            Application.s_PersistentDataPath = path;
            PlayerPrefs.Reload();
        }

        // Sends an application message (OnApplicationFocus, OnApplicationPause, OnApplicationQuit...) to every live
        // MonoBehaviour on an active object; arg is passed when the method takes one parameter.
        public static void SendApplicationMessage(string name, object arg) {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
                SendMessageTo(mb, name, arg);
            }
        }

        public static void Reset() {
            s_Deferred = null;
            s_AssetMode = false;
            foreach (GameObject go in s_Objects.ToArray()) {
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyGameObject(go);
            }
            foreach (GameObject go in s_Objects.ToArray()) {
                if (!go.m_Destroyed) DestroyGameObject(go);
            }
            foreach (GameObject go in s_Prefabs.Values) MarkDestroyed(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Prefabs.Clear();
            s_Scenes.Clear();
            s_PendingDestroys.Clear();
            s_PendingScene = null;
            s_FixedAccumulator = 0f;
            CoroutineRunner.Clear();
            InvokeTimers.Clear();
            Input.Clear();
            Resources.ClearCache();
            Time.Reset();
            Application.s_LoadedLevelName = "";
            QuitRequested = false;
        }

        public static void RunFrame(float dt) {
            Compact();
            Time.BeginFrame(dt);
            Input.BeginFrame();

            RunStarts();

            float fixedStep = Time.fixedDeltaTime;
            if (fixedStep > 0f) {
                s_FixedAccumulator += Time.deltaTime;
                // Runs as many fixed steps as the accumulated time allows. For example, dt 0.1
                // with a step of 0.02 gives five FixedUpdate calls. Unity caps the time taken in
                // one frame by Time.maximumDeltaTime, and this loop has no such cap.
                while (s_FixedAccumulator >= fixedStep - 1e-6f) {
                    s_FixedAccumulator -= fixedStep;
                    Time.BeginFixedStep();
                    SendToRunning("FixedUpdate");
                    Physics2D.Simulate(fixedStep);
                    Time.EndFixedStep();
                }
            }

            SendToRunning("Update");
            InvokeTimers.Run();
            CoroutineRunner.RunFrame();
            SendToRunning("LateUpdate");
            CoroutineRunner.RunEndOfFrame();
            ProcessDestroys();

            if (s_PendingScene != null) {
                string scene = s_PendingScene;
                s_PendingScene = null;
                DoLoadScene(scene);
            }
        }

        // ---------------- frame parts ----------------

        static void RunStarts() {
            for (int pass = 0; pass < 16; pass++) {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
                    if (mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    any = true;
                    CallMessage(mb, "Start");
                }
                if (!any) break;
            }
        }

        static void SendToRunning(string message) {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
                if (!mb.m_Started || !mb.isActiveAndEnabled) continue;
                CallMessage(mb, message);
            }
        }

        static void ProcessDestroys() {
            for (int pass = 0; pass < 16 && s_PendingDestroys.Count > 0; pass++) {
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_PendingDestroys.Count; i++) {
                    if (s_PendingDestroys[i].Value <= Time.time) {
                        due.Add(s_PendingDestroys[i].Key);
                        s_PendingDestroys.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        static void Compact() {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        static void DoLoadScene(string name) {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray()) {
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyGameObject(go);
            }
            Compact();
            Application.s_LoadedLevelName = name;
            RunDeferred(build);
        }

        // Runs code with Awake/OnEnable held back until it returns, then sends them in creation order.
        internal static void RunDeferred(Action action) {
            List<MonoBehaviour> prev = s_Deferred;
            List<MonoBehaviour> mine = new List<MonoBehaviour>();
            s_Deferred = mine;
            try {
                action();
            } finally {
                s_Deferred = prev;
            }
            if (prev != null) {
                prev.AddRange(mine);
                return;
            }
            mine.Sort((a, b) => a.m_Order.CompareTo(b.m_Order));
            foreach (MonoBehaviour mb in mine) Wake(mb);
        }

        // ---------------- objects ----------------

        internal static void RegisterGameObject(GameObject go) {
            if (!go.m_IsAsset) s_Objects.Add(go);
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly) {
            List<Object> result = new List<Object>();
            foreach (GameObject go in s_Objects.ToArray()) {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) {
                    result.Add(go);
                } else {
                    foreach (Component c in go.m_Components) {
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
                    }
                }
                if (firstOnly && result.Count > 0) break;
            }
            return result;
        }

        internal static Component CreateComponent(Type type, GameObject go) {
            GameObject prev = s_ConstructingFor;
            s_ConstructingFor = go;
            Component c;
            try {
                c = (Component)Activator.CreateInstance(type, true);
            } catch (TargetInvocationException e) {
                throw e.InnerException;
            } finally {
                s_ConstructingFor = prev;
            }
            c.m_GameObject = go;
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type) {
            if (go.m_Destroyed) return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) {
                Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return ReplaceWithRectTransform(go);
            // Reads only the first type of each RequireComponent. Unity's attribute can name up to
            // three, and AddComponent adds each missing one.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                Type t = req.m_Type0;
                if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            }
            Component c = CreateComponent(type, go);
            go.m_Components.Add(c);
            ComponentAdded(c);
            return c;
        }

        // Registers a new component; a MonoBehaviour on a live active object gets Awake and OnEnable now (or deferred).
        internal static void ComponentAdded(Component c) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.m_GameObject.m_IsAsset) return;
            mb.m_Order = ++s_Order;
            s_Behaviours.Add(mb);
            if (s_Deferred != null) s_Deferred.Add(mb);
            else Wake(mb);
        }

        static RectTransform ReplaceWithRectTransform(GameObject go) {
            Transform old = go.transform;
            RectTransform rt = old as RectTransform;
            if (rt != null) return rt;
            rt = (RectTransform)CreateComponent(typeof(RectTransform), go);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) {
                List<Transform> siblings = old.m_Parent.m_Children;
                for (int i = 0; i < siblings.Count; i++) {
                    if (ReferenceEquals(siblings[i], old)) siblings[i] = rt;
                }
            }
            rt.m_Children = old.m_Children;
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.SetLocalPosition(old.m_LocalPosition);
            go.m_Components[0] = rt;
            old.m_Destroyed = true;
            old.m_Children = new List<Transform>();
            return rt;
        }

        // ---------------- activation ----------------

        internal static void Wake(MonoBehaviour mb) {
            if (mb.m_Destroyed || mb.m_GameObject.m_IsAsset || !mb.m_GameObject.activeInHierarchy) return;
            if (!mb.m_Awoken) {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_EnableSent && mb.m_GameObject.activeInHierarchy) {
                mb.m_EnableSent = true;
                CallMessage(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb) {
            if (!mb.m_EnableSent) return;
            mb.m_EnableSent = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void OnActiveChanged(GameObject go, bool nowActive) {
            if (go.m_IsAsset) return;
            foreach (GameObject g in Subtree(go)) {
                foreach (Component c in g.m_Components.ToArray()) {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (nowActive) {
                        if (s_Deferred != null) s_Deferred.Add(mb);
                        else Wake(mb);
                    } else if (!g.activeInHierarchy) {
                        Disable(mb);
                        CoroutineRunner.StopAll(mb);
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b) {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || mb.m_GameObject == null || mb.m_GameObject.m_IsAsset) return;
            if (mb.m_Enabled) {
                if (s_Deferred != null) s_Deferred.Add(mb);
                else Wake(mb);
            } else {
                Disable(mb);
            }
        }

        internal static List<GameObject> Subtree(GameObject go) {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go.transform, list);
            return list;
        }

        static void AddSubtree(Transform t, List<GameObject> list) {
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray()) AddSubtree(c, list);
        }

        // ---------------- destruction ----------------

        internal static void ScheduleDestroy(Object obj, float delay) {
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Mathf.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj) {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) {
                DestroyGameObject(go);
            } else if (obj is Transform) {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
            } else if (obj is Component) {
                DestroyComponent((Component)obj);
            } else {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go) {
            if (go.m_Destroyed) return;
            List<GameObject> all = Subtree(go);
            if (!go.m_IsAsset) {
                foreach (GameObject g in all) {
                    foreach (Component c in g.m_Components.ToArray()) {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && !mb.m_Destroyed) Disable(mb);
                    }
                }
                foreach (GameObject g in all) {
                    foreach (Component c in g.m_Components.ToArray()) {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && !mb.m_Destroyed && mb.m_Awoken) CallMessage(mb, "OnDestroy");
                    }
                }
            }
            Transform parent = go.transform.m_Parent;
            if (parent != null) parent.RemoveChild(go.transform);
            foreach (GameObject g in all) MarkDestroyed(g);
        }

        static void MarkDestroyed(GameObject g) {
            foreach (Component c in g.m_Components) {
                c.m_Destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) {
                    CoroutineRunner.StopAll(mb);
                    InvokeTimers.Cancel(mb, null);
                }
            }
            g.m_Destroyed = true;
        }

        static void DestroyComponent(Component c) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !c.m_GameObject.m_IsAsset) {
                Disable(mb);
                if (mb.m_Awoken && !mb.m_Destroyed) CallMessage(mb, "OnDestroy");
                CoroutineRunner.StopAll(mb);
                InvokeTimers.Cancel(mb, null);
            }
            List<Component> list = c.m_GameObject.m_Components;
            for (int i = 0; i < list.Count; i++) {
                if (ReferenceEquals(list[i], c)) { list.RemoveAt(i); break; }
            }
            c.m_Destroyed = true;
        }

        // ---------------- messages ----------------

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // Methods of that name declared on the type or its bases, at any access level, most derived first.
        static MethodInfo[] FindMethods(Type type, string name) {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Methods.TryGetValue(type, out byName)) {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Methods[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found)) {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                    }
                }
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        static MethodInfo Pick(MethodInfo[] methods, object arg, bool withArg) {
            foreach (MethodInfo m in methods) {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) return m;
                if (!withArg) continue;
                Type pt = ps[0].ParameterType;
                if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg)) return m;
            }
            return null;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object arg) {
            try {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // Lifecycle message without argument; an IEnumerator result runs as a coroutine (e.g. IEnumerator Start()).
        internal static bool CallMessage(MonoBehaviour mb, string name) {
            MethodInfo m = null;
            foreach (MethodInfo candidate in FindMethods(mb.GetType(), name)) {
                if (candidate.GetParameters().Length == 0) { m = candidate; break; }
            }
            if (m == null) return false;
            object result = Invoke(mb, m, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.m_Destroyed) mb.StartCoroutine(routine);
            return true;
        }

        internal static bool SendMessageTo(MonoBehaviour mb, string name, object arg) {
            MethodInfo m = Pick(FindMethods(mb.GetType(), name), arg, true);
            if (m == null) return false;
            object result = Invoke(mb, m, arg);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine(routine);
            return true;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object arg) {
            foreach (MethodInfo m in FindMethods(mb.GetType(), name)) {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                if (m.GetParameters().Length == 1 && arg == null && m.GetParameters()[0].ParameterType.IsValueType) continue;
                return Invoke(mb, m, arg) as IEnumerator;
            }
            return null;
        }

        internal static bool CallByName(MonoBehaviour mb, string name) {
            MethodInfo m = Pick(FindMethods(mb.GetType(), name), null, false);
            if (m == null) {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return false;
            }
            Invoke(mb, m, null);
            return true;
        }
    }
}
