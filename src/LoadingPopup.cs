using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Named loading popups on the current scene's popup canvas. Each shows a message and hides
/// itself after its time, or on Hide(name).
/// </summary>
public class LoadingPopup : PopupUI {
    Text messageText;

    /// <summary>
    /// Shows the popup called name with message; after seconds (scaled time) it hides itself. A
    /// time of 0 or less keeps it until Hide.
    /// </summary>
    public static void Show(string name, string message, float seconds) {
        Canvas canvas = PopupCanvasOf(null);
        if (canvas == null) {
            return;
        }

        LoadingPopup popup = FindPopup<LoadingPopup>(canvas, name);
        if (popup == null) {
            popup = CreatePopup<LoadingPopup>(canvas, name);
            RectTransform panel = AddPanel(popup.transform, new Vector2(800f, 400f));
            popup.messageText = AddText(panel, "Message", string.Empty, null, Vector2.zero, new Vector2(700f, 300f));
        }

        popup.messageText.text = message;
        ((PopupUI)popup).Show();
        popup.CancelInvoke(nameof(HideSelf));
        if (seconds > 0f) {
            popup.Invoke(nameof(HideSelf), seconds);
        }
    }

    public static void Hide(string name) {
        Canvas canvas = PopupCanvasOf(null);
        if (canvas == null) {
            return;
        }

        LoadingPopup popup = FindPopup<LoadingPopup>(canvas, name);
        if (popup != null) {
            popup.HideSelf();
        }
    }

    void HideSelf() {
        CancelInvoke(nameof(HideSelf));
        ((PopupUI)this).Hide();
    }
}
