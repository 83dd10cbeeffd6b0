// Stands in for UnityEngine.Transform and UnityEngine.RectTransform: hierarchy and local/world placement.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class Transform : Component {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        // ---- local ----
        public Vector3 localPosition {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }
        internal virtual Vector3 GetLocalPosition() { return m_LocalPosition; }
        internal virtual void SetLocalPosition(Vector3 value) { m_LocalPosition = value; }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        // ---- world ----
        public Vector3 position {
            get { return m_Parent != null ? m_Parent.TransformPoint(GetLocalPosition()) : GetLocalPosition(); }
            set { SetLocalPosition(m_Parent != null ? m_Parent.InverseTransformPoint(value) : value); }
        }

        public Quaternion rotation {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 lossyScale {
            // Multiplies the scales axis by axis and ignores every rotation, unlike Unity, whose
            // lossyScale takes the rotations of the parents into account, so under a rotated,
            // unevenly scaled parent the two give different values.
            get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
        }

        public Vector3 TransformPoint(Vector3 position) {
            Vector3 p = GetLocalPosition() + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent != null ? m_Parent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 position) {
            Vector3 p = m_Parent != null ? m_Parent.InverseTransformPoint(position) : position;
            p = Quaternion.Inverse(m_LocalRotation) * (p - GetLocalPosition());
            return DivideScale(p, m_LocalScale);
        }

        static Vector3 DivideScale(Vector3 p, Vector3 s) {
            return new Vector3(s.x != 0f ? p.x / s.x : 0f, s.y != 0f ? p.y / s.y : 0f, s.z != 0f ? p.z / s.z : 0f);
        }

        // ---- hierarchy ----
        public Transform parent {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays) {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; t != null; t = t.m_Parent) {
                if (ReferenceEquals(t, this)) {
                    Debug.LogError("Cannot make a transform a child of itself or of its children.");
                    return;
                }
            }
            Vector3 worldPos = Vector3.zero, worldScale = Vector3.one;
            Quaternion worldRot = Quaternion.identity;
            if (worldPositionStays) {
                worldPos = position;
                worldRot = rotation;
                worldScale = lossyScale;
            }
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.RemoveChild(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            if (worldPositionStays) {
                rotation = worldRot;
                // This derives the local scale from that rotation-blind lossyScale, so under a
                // rotated, unevenly scaled parent the kept world scale can differ from what Unity
                // would keep.
                m_LocalScale = parent != null ? DivideScale(worldScale, parent.lossyScale) : worldScale;
                position = worldPos;
            }
            bool nowActive = m_GameObject.activeInHierarchy;
            if (wasActive != nowActive) EngineHost.OnActiveChanged(m_GameObject, nowActive);
        }

        internal void RemoveChild(Transform child) {
            for (int i = 0; i < m_Children.Count; i++) {
                if (ReferenceEquals(m_Children[i], child)) { m_Children.RemoveAt(i); return; }
            }
        }

        public Transform root {
            get {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string name) {
            Transform t = this;
            foreach (string part in name.Split('/')) {
                Transform found = null;
                foreach (Transform c in t.m_Children) {
                    if (c.m_GameObject.name == part) { found = c; break; }
                }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
    }

    public class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    public sealed class RectTransform : Transform {

        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchoredPosition;
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        RectTransform ParentRect { get { return m_Parent as RectTransform; } }

        Vector2 ParentSize {
            get { RectTransform p = ParentRect; return p != null ? p.rect.size : Vector2.zero; }
        }

        // size from sizeDelta and the parent's size between the anchors; the pivot sits at the local origin
        public Rect rect {
            get {
                Vector2 size = m_SizeDelta + Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // the anchor reference point in the parent's local space
        Vector2 AnchorReference {
            get {
                RectTransform p = ParentRect;
                if (p == null) return Vector2.zero;
                Rect pr = p.rect;
                Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
                return pr.min + Vector2.Scale(pr.size, a);
            }
        }

        internal override Vector3 GetLocalPosition() {
            Vector2 p = AnchorReference + m_AnchoredPosition;
            return new Vector3(p.x, p.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value) {
            m_AnchoredPosition = (Vector2)value - AnchorReference;
            m_LocalPosition = value;
        }

    }
}
