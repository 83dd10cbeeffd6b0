// Stands in for UnityEngine.GameObject (hierarchy node holding components, activation, tags, messages) and PrimitiveType.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Only Quad is defined here; Unity's PrimitiveType also has Sphere, Capsule, Cylinder, Cube
    /// and Plane.
    /// </summary>
    public enum PrimitiveType { Quad = 5 }

    public enum SendMessageOptions { DontRequireReceiver = 1 }

    public sealed class GameObject : Object {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) {
            m_Name = name;
            m_IsAsset = EngineHost.s_AssetMode;
            m_Components.Add(EngineHost.CreateComponent(typeof(Transform), this));
            EngineHost.RegisterGameObject(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// This stub accepts any tag string, while Unity throws for a tag that is not defined in
        /// the Tag Manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy {
            get {
                if (m_Destroyed) return false;
                for (Transform t = transform; t != null; t = t.m_Parent) {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value) {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) EngineHost.OnActiveChanged(this, now);
        }

        public Component AddComponent(Type componentType) {
            return EngineHost.AddComponent(this, componentType);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type) {
            foreach (Component c in m_Components) {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() {
            foreach (Component c in m_Components) {
                if (!c.m_Destroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>() {
            List<T> list = new List<T>();
            CollectComponents(this, list);
            return list.ToArray();
        }

        static void CollectComponents<T>(GameObject go, List<T> list) {
            foreach (Component c in go.m_Components) {
                if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            }
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> list = new List<T>();
            CollectInChildren(transform, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list) {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) return;
            CollectComponents(t.m_GameObject, list);
            foreach (Transform child in t.m_Children.ToArray()) CollectInChildren(child, includeInactive, list);
        }

        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.m_Parent) {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            if (m_Destroyed || !activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                EngineHost.SendMessageTo(mb, methodName, value);
            }
        }

        // A game object with a mesh filter (holding a mesh named after the primitive) and a mesh renderer.
        public static GameObject CreatePrimitive(PrimitiveType type) {
            // Unity also gives the primitive a collider and its built-in shared mesh; this stub
            // adds no collider and makes a new Mesh instead.
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = new Mesh();
            mesh.name = type.ToString();
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }
}
