// Stands in for Unity's Renderer, SpriteRenderer, MeshRenderer, MeshFilter and
// UnityEngine.Rendering.ShadowCastingMode. Plain state: nothing is drawn.
namespace UnityEngine.Rendering {
    public enum ShadowCastingMode { Off = 0, On = 1 }
}

namespace UnityEngine {
    public class Renderer : Component {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
        [System.NonSerialized] Material m_Instance;

        /// This renderer's own copy of its material, made on first use as in Unity.
        public Material material {
            get {
                if (m_Instance == null || !ReferenceEquals(m_Instance, sharedMaterial)) {
                    m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                    m_Instance.name = (sharedMaterial != null ? sharedMaterial.name : "Default-Material") + " (Instance)";
                    sharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set {
                sharedMaterial = value;
                m_Instance = value;
            }
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer {}

    public class MeshFilter : Component {
        public Mesh sharedMesh { get; set; }
    }
}
