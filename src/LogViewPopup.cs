/*
 * Builds a popup once per canvas and finds it again by name on later calls; its text joins the
 * last MaxLines messages of LogHistory, one per line. Show fills the text at once. While the popup
 * is active, Update redraws it whenever the history's count differs from the count last drawn,
 * which a Clear also causes. Closing destroys the object, so the next Show builds it anew.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup listing the latest recorded log messages (LogHistory), newest last, kept up to date
/// while shown; CloseBtn closes it.
/// </summary>
public class LogViewPopup : PopupUI {
    public static readonly string popupName = "LogViewPopup";
    public static readonly int MaxLines = 30;

    Text logText;
    int shownCount = -1;

    public static LogViewPopup Show(Canvas canvas) {
        canvas = PopupCanvasOf(canvas);
        if (canvas == null) {
            return null;
        }

        LogViewPopup popup = FindPopup<LogViewPopup>(canvas, popupName);
        if (popup == null) {
            popup = CreatePopup<LogViewPopup>(canvas, popupName);
            RectTransform panel = AddPanel(popup.transform, new Vector2(1000f, 1600f));
            popup.logText = AddText(panel, "Logs", string.Empty, null, new Vector2(0f, 80f), new Vector2(950f, 1400f));
            popup.logText.fontSize = 24;
            popup.logText.alignment = TextAnchor.LowerLeft;
            AddButton(panel, CloseBtnName, "Close", new Vector2(0f, -720f), popup.Close);
        }

        ((PopupUI)popup).Show();
        popup.UpdateView();
        return popup;
    }

    void Update() {
        if (shownCount != LogHistory.Instance.Count) {
            UpdateView();
        }
    }

    void UpdateView() {
        LogHistory logs = LogHistory.Instance;
        shownCount = logs.Count;
        StringBuilder sb = new StringBuilder();
        // With 45 messages the loop runs from 15 to 44, giving exactly 30 lines; with 10 messages
        // it starts at 0.
        for (int i = Mathf.Max(0, logs.Count - MaxLines); i < logs.Count; i++) {
            if (sb.Length > 0) {
                sb.Append('\n');
            }
            sb.Append(logs[i].condition);
        }
        logText.text = sb.ToString();
    }
}
