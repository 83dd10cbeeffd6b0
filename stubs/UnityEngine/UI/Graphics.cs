// Stands in for Unity's UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text, Shadow,
// and the text layout enums of UnityEngine. Plain state: nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine {
    public enum TextAnchor {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8,
    }

    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
    }

    public abstract class MaskableGraphic : Graphic {}

    public class Image : MaskableGraphic {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class Text : MaskableGraphic {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    public class Shadow : UIBehaviour {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }
}
