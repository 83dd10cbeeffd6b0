// Part of the UnityEngine.Object stand-in: Instantiate's copying (deep copy of a game object tree with references
// inside the tree pointed at the copies; a field copy for other assets such as a Material).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    internal static class Cloner {
        static readonly object Skip = new object();
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        sealed class RefComparer : IEqualityComparer<object> {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }

        internal static Object Instantiate(Object original, Transform parent) {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (ReferenceEquals(srcGo, null) && original is Component) srcGo = ((Component)original).gameObject;
            if (ReferenceEquals(srcGo, null)) return CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            List<Component> made = new List<Component>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            Transform srcT = srcGo.transform;
            Vector3 srcWorldPos = srcT.position;
            Quaternion srcWorldRot = srcT.rotation;

            GameObject root = CloneTree(srcGo, null, map, made, pairs);
            root.m_Name = srcGo.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

            Transform rt = root.transform;
            if (parent != null && !parent.m_Destroyed) {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (parent == null) {
                rt.position = srcWorldPos;
                rt.rotation = srcWorldRot;
            }

            EngineHost.RunDeferred(() => {
                foreach (Component c in made) EngineHost.ComponentAdded(c);
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made,
                List<KeyValuePair<Component, Component>> pairs) {
            GameObject go = new GameObject(src.m_Name);
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;

            Transform st = src.transform, t = go.transform;
            map[st] = t;
            if (parent != null) {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            t.m_LocalPosition = st.m_LocalPosition;
            RectTransform srt = st as RectTransform;
            if (srt != null) {
                RectTransform r = (RectTransform)t;
                r.m_AnchorMin = srt.m_AnchorMin;
                r.m_AnchorMax = srt.m_AnchorMax;
                r.m_AnchoredPosition = srt.m_AnchoredPosition;
                r.m_SizeDelta = srt.m_SizeDelta;
                r.m_Pivot = srt.m_Pivot;
            }

            foreach (Component c in src.m_Components.ToArray()) {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = EngineHost.CreateComponent(c.GetType(), go);
                go.m_Components.Add(copy);
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                made.Add(copy);
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children.ToArray()) CloneTree(child.m_GameObject, t, map, made, pairs);
            return go;
        }

        static bool IsCoreType(Type t) {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);
        }

        // Copies the fields declared below the engine's base classes; [NonSerialized] fields and delegates keep
        // what the new object's constructor gave them.
        static void CopyFields(object src, object dst, Dictionary<object, object> map) {
            // Every instance field not marked [NonSerialized] is copied, private ones included;
            // Unity's Instantiate copies only fields it serializes, so there a private field
            // without [SerializeField] keeps its initializer value, while here it is copied.
            for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType) {
                bool engineOwned = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsNotSerialized) continue;
                    object value = CopyValue(f.GetValue(src), map, engineOwned);
                    if (ReferenceEquals(value, Skip)) continue;
                    f.SetValue(dst, value);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool engineOwned) {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t == typeof(decimal)) return v;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null)) {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            if (v is Delegate) return Skip;
            if (t.IsValueType) {
                if (!HasReferenceFields(t)) return v;
                object box = RuntimeHelpers.GetObjectValue(v);
                CopyPlainFields(v, box, map);
                return box;
            }
            object existing;
            // Plain objects already copied are reused through map, so two fields sharing one
            // serializable instance still share its copy; Unity's serializer gives each such field
            // its own copy unless [SerializeReference] is used.
            if (map.TryGetValue(v, out existing)) return existing;
            if (t.IsArray) {
                Array src = (Array)v;
                if (src.Rank != 1) return Skip;
                Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
                map[v] = arr;
                for (int i = 0; i < src.Length; i++) {
                    object e = CopyValue(src.GetValue(i), map, engineOwned);
                    arr.SetValue(ReferenceEquals(e, Skip) ? null : e, i);
                }
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return Skip;
                IList src = (IList)v;
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in src) {
                    object e = CopyValue(item, map, engineOwned);
                    list.Add(ReferenceEquals(e, Skip) ? null : e);
                }
                return list;
            }
            bool engineType = t.Assembly == EngineAssembly;
            if (engineOwned && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
                IDictionary src = (IDictionary)v;
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                map[v] = dict;
                foreach (DictionaryEntry de in src) {
                    object val = CopyValue(de.Value, map, true);
                    dict[de.Key] = ReferenceEquals(val, Skip) ? null : val;
                }
                return dict;
            }
            if (t.IsSerializable || engineType) {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyPlainFields(v, copy, map);
                return copy;
            }
            return Skip;
        }

        static readonly Dictionary<Type, bool> s_HasRefs = new Dictionary<Type, bool>();

        static bool HasReferenceFields(Type t) {
            bool has;
            if (s_HasRefs.TryGetValue(t, out has)) return has;
            s_HasRefs[t] = false;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                Type ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer) continue;
                if (!ft.IsValueType || HasReferenceFields(ft)) { has = true; break; }
            }
            s_HasRefs[t] = has;
            return has;
        }

        static void CopyPlainFields(object src, object dst, Dictionary<object, object> map) {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) {
                bool engineOwned = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsNotSerialized) continue;
                    object value = CopyValue(f.GetValue(src), map, engineOwned);
                    if (ReferenceEquals(value, Skip)) continue;
                    f.SetValue(dst, value);
                }
            }
        }

        // Assets that are not game objects: a field copy with fresh collections.
        static Object CloneAsset(Object original) {
            Object copy = original.CloneAsset();
            copy.m_Name = original.m_Name + "(Clone)";
            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
                bool engineOwned = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value = f.GetValue(original);
                    if (value == null || value is Object || value is string || value is Delegate || f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
                    object c = CopyValue(value, map, engineOwned);
                    if (!ReferenceEquals(c, Skip)) f.SetValue(copy, c);
                }
            }
            return copy;
        }
    }
}
