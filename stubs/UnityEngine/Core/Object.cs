// Stands in for UnityEngine.Object: identity, destroyed-equals-null, Instantiate, Destroy, DontDestroyOnLoad, FindObjectsOfType.
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        static int s_NextInstanceID;

        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal string m_Name;

        public Object() {
            m_InstanceID = ++s_NextInstanceID;
        }

        public string name {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y) {
            bool xd = IsDead(x), yd = IsDead(y);
            if (xd || yd) return xd && yd;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsDead(exists); }

        public override bool Equals(object other) {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() {
            if (m_Destroyed) return "null";
            return name + " (" + GetType().FullName + ")";
        }

        // A memberwise copy, used to instantiate assets that are not game objects (e.g. a Material).
        internal Object CloneAsset() {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++s_NextInstanceID;
            copy.m_Destroyed = false;
            return copy;
        }

        public static Object Instantiate(Object original) {
            return Cloner.Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Transform parent) {
            return Cloner.Instantiate(original, parent);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            return (T)Instantiate((Object)original, parent);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>
        /// Unity leaves a destroyed object alive until the end of the frame; here the object's fate
        /// is left to EngineHost.ScheduleDestroy.
        /// </summary>
        public static void Destroy(Object obj, float t) {
            if (IsDead(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// For a child object this stub marks its root, whereas Unity applies DontDestroyOnLoad
        /// only to root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
            if (IsDead(go)) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object {
            List<Object> found = EngineHost.FindObjects(typeof(T), true);
            return found.Count > 0 ? (T)found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            List<Object> found = EngineHost.FindObjects(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)found[i];
            return result;
        }
    }
}
