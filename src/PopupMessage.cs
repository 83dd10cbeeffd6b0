using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message popup on the popup canvas, closed by its CloseBtn.
/// </summary>
public class PopupMessage : PopupUI {
    /// <summary>
    /// Shows the popup called name: the one already on the canvas, else a copy of prefab, else a
    /// plain one whose text is the translation of name. A copy of prefab gets a CloseBtn unless
    /// it has one.
    /// </summary>
    public static PopupMessage ShowDialog(Canvas canvas, string name, GameObject prefab) {
        canvas = PopupCanvasOf(canvas);
        if (canvas == null) {
            return null;
        }

        PopupMessage popup = FindPopup<PopupMessage>(canvas, name);
        if (popup == null) {
            RectTransform panel;
            if (prefab != null) {
                GameObject go = Instantiate(prefab, canvas.transform);
                go.name = name;
                popup = go.GetComponent<PopupMessage>();
                if (popup == null) {
                    popup = go.AddComponent<PopupMessage>();
                }
                panel = go.GetComponent<RectTransform>();
            }
            else {
                popup = CreatePopup<PopupMessage>(canvas, name);
                panel = AddPanel(popup.transform, new Vector2(900f, 1200f));
                AddText(panel, "Message", name, name, new Vector2(0f, 100f), new Vector2(800f, 900f));
            }

            Button closeBtn = FindButton(popup.transform, CloseBtnName);
            if (closeBtn == null) {
                closeBtn = AddButton(panel, CloseBtnName, "Close", new Vector2(0f, -500f), null);
            }
            closeBtn.onClick.AddListener(popup.Close);
        }

        popup.Show();
        return popup;
    }
}
