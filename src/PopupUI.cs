using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base of popups: shows, hides or closes (destroys) its object. The static helpers build plain
/// popups in code on a popup canvas: a full-screen dimmed root named after the popup, a centred
/// "Panel", texts and buttons.
/// </summary>
public class PopupUI : MonoBehaviour {
    public static readonly string CloseBtnName = "CloseBtn";

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Close() {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// The given canvas, else the current scene's popup canvas.
    /// </summary>
    protected static Canvas PopupCanvasOf(Canvas canvas) {
        if (canvas == null && SceneScript.Current != null) {
            canvas = SceneScript.Current.popupCanvas;
        }
        if (canvas == null) {
            Debug.LogError("PopupUI: no popup canvas");
        }
        return canvas;
    }

    /// <summary>
    /// The popup of that name already on the canvas (shown or hidden), or null.
    /// </summary>
    protected static T FindPopup<T>(Canvas canvas, string name) where T : PopupUI {
        Transform t = canvas.transform.FindChild(name);
        return t != null ? t.GetComponent<T>() : null;
    }

    /// <summary>
    /// A full-screen root that dims the screen and blocks the touches below it.
    /// </summary>
    protected static T CreatePopup<T>(Canvas canvas, string name) where T : PopupUI {
        Image bg = UIUtil.AddFullScreenImage(canvas.GetComponent<RectTransform>(), name, new Color(0f, 0f, 0f, 0.5f));
        return bg.gameObject.AddComponent<T>();
    }

    protected static RectTransform AddPanel(Transform parent, Vector2 size) {
        Image panel = UIUtil.CreateUI<Image>(parent);
        panel.name = "Panel";
        panel.color = Color.white;
        RectTransform rt = panel.GetComponent<RectTransform>();
        rt.sizeDelta = size;
        return rt;
    }

    /// <summary>
    /// A text; with a localizedKey, LocalizedText shows its translation.
    /// </summary>
    protected static Text AddText(Transform parent, string name, string text, string localizedKey, Vector2 pos, Vector2 size) {
        Text t = UIUtil.CreateUI<Text>(parent);
        t.name = name;
        MirolixSystem sys = MirolixSystem.LoadData();
        if (sys != null) {
            t.font = sys.DefaultFont;
        }
        t.fontSize = 40;
        t.color = Color.black;
        t.alignment = TextAnchor.MiddleCenter;
        t.text = text;
        RectTransform rt = t.GetComponent<RectTransform>();
        rt.localPosition = pos;
        rt.sizeDelta = size;
        if (!string.IsNullOrEmpty(localizedKey)) {
            t.gameObject.AddComponent<LocalizedText>().localizedKey = localizedKey;
        }
        return t;
    }

    /// <summary>
    /// A button with a "Text" label child, calling onClick (if any) when clicked.
    /// </summary>
    protected static Button AddButton(Transform parent, string name, string localizedKey, Vector2 pos, UnityAction onClick) {
        Image img = UIUtil.CreateUI<Image>(parent);
        img.name = name;
        img.color = Color.gray;
        RectTransform rt = img.GetComponent<RectTransform>();
        rt.localPosition = pos;
        rt.sizeDelta = new Vector2(300f, 100f);
        Button btn = img.gameObject.AddComponent<Button>();
        if (onClick != null) {
            btn.onClick.AddListener(onClick);
        }
        AddText(rt, "Text", localizedKey, localizedKey, Vector2.zero, rt.sizeDelta);
        return btn;
    }

    /// <summary>
    /// The first button named name at or below t, or null.
    /// </summary>
    protected static Button FindButton(Transform t, string name) {
        if (t.name == name) {
            Button btn = t.GetComponent<Button>();
            if (btn != null) {
                return btn;
            }
        }
        for (int i = 0; i < t.childCount; i++) {
            Button btn = FindButton(t.GetChild(i), name);
            if (btn != null) {
                return btn;
            }
        }
        return null;
    }
}
