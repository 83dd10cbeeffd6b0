// Stands in for Unity's UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text, Shadow,
// and the text layout enums of UnityEngine. Plain state: nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine {
    public enum TextAnchor {
        MiddleCenter = 4,
        LowerLeft = 6,
    }

    public enum HorizontalWrapMode { Overflow = 1 }

    public enum VerticalWrapMode { Overflow = 1 }
}

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public abstract class MaskableGraphic : Graphic {}

    public class Image : MaskableGraphic {
        public Sprite sprite;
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
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }
}
