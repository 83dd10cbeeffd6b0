using UnityEngine;

/// <summary>
/// A full-screen "wait" cover on the current scene's popup canvas that blocks touches until
/// Hide.
/// </summary>
public class WaitPopup : PopupUI {
    public static readonly string popupName = "WaitPopup";

    static WaitPopup current;

    public static void Show() {
        if (current == null) {
            Canvas canvas = PopupCanvasOf(null);
            if (canvas == null) {
                return;
            }
            current = CreatePopup<WaitPopup>(canvas, popupName);
            AddText(current.transform, "Message", "...", null, Vector2.zero, new Vector2(800f, 200f));
        }
        ((PopupUI)current).Show();
    }

    public static void Hide() {
        if (current != null) {
            ((PopupUI)current).Hide();
        }
    }
}
