// Stands in for Unity's Canvas (UnityEngine), CanvasGroup, CanvasRenderer, CanvasScaler and
// GraphicRaycaster (UnityEngine.UI). As in Unity, a root Canvas in screen space drives its own
// RectTransform: screen-space overlay puts canvas units on screen pixels (world = screen xy);
// screen-space camera fills the camera's view at planeDistance in front of it, so a UI point's
// world position is where the camera shows it. CanvasScaler sets scaleFactor each frame.
using UnityEngine.EventSystems;

namespace UnityEngine {
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour {
        RenderMode m_RenderMode;
        Camera m_WorldCamera;
        float m_PlaneDistance = 100f;
        float m_ScaleFactor = 1f;

        public string sortingLayerName = "Default";

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; UpdateScreenRect(); } }
        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; UpdateScreenRect(); } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; UpdateScreenRect(); } }
        public float scaleFactor { get { return m_ScaleFactor; } set { if (m_ScaleFactor == value) return; m_ScaleFactor = value; UpdateScreenRect(); } }

        bool UsesCamera { get { return m_RenderMode == RenderMode.ScreenSpaceCamera && m_WorldCamera != null; } }

        /// The screen pixels the canvas covers.
        public Rect pixelRect {
            get { return UsesCamera ? m_WorldCamera.pixelRect : new Rect(0, 0, Screen.width, Screen.height); }
        }

        public bool isRootCanvas {
            get {
                for (var t = transform.parent; t != null; t = t.parent) {
                    if (t.GetComponent<Canvas>() != null) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// Lays out the RectTransform of a root screen-space canvas over the screen (Unity does this itself).
        internal void UpdateScreenRect() {
            var rt = GetComponent<RectTransform>();
            if (rt == null || m_RenderMode == RenderMode.WorldSpace || !isRootCanvas) {
                return;
            }
            var pr = pixelRect;
            float sf = m_ScaleFactor > 0 ? m_ScaleFactor : 1f;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(pr.width / sf, pr.height / sf);
            if (UsesCamera) {
                var cam = m_WorldCamera;
                float unitsPerPixel = cam.pixelHeight > 0 ? 2f * cam.orthographicSize / cam.pixelHeight : 1f;
                rt.localScale = Vector3.one * (unitsPerPixel * sf);
                rt.rotation = Quaternion.identity;
                rt.position = cam.transform.position + new Vector3(0, 0, m_PlaneDistance);
            } else {
                rt.localScale = Vector3.one * sf;
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(pr.width / 2f, pr.height / 2f, 0);
            }
        }    }

    public class CanvasGroup : Behaviour {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class CanvasRenderer : Component {}
}

namespace UnityEngine.UI {
    public class CanvasScaler : UIBehaviour {
        public enum ScaleMode { ScaleWithScreenSize = 1 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0 }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;
        public float dynamicPixelsPerUnit = 1f;
        public float referencePixelsPerUnit = 100f;

        void OnEnable() { Handle(); }
        void Update() { Handle(); }

        /// Sets the canvas scale factor from the screen size, as Unity's CanvasScaler does.
        void Handle() {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace) {
                return;
            }
            float sf = scaleFactor;
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize) {
                var size = canvas.pixelRect.size;
                float w = size.x / referenceResolution.x;
                float h = size.y / referenceResolution.y;
                float lw = (float)System.Math.Log(w, 2), lh = (float)System.Math.Log(h, 2);
                sf = Mathf.Pow(2, Mathf.Lerp(lw, lh, matchWidthOrHeight));
            }
            canvas.scaleFactor = sf;
        }
    }

    public class GraphicRaycaster : UIBehaviour {}
}
