/*
 * Lists each captured log message in a prefab-based list and lets the user clear them. The escape
 * key returns to the main scene.
 */
using UnityEngine;

public class DebugScene : SceneScript {

    public ListWithPrefabUI logList;

    public override void OnEscapeKey() {
        MainScene.Load(this);
    }

    protected override void Start() {
        base.Start();

        UpdateView();
    }

    void UpdateView() {
        // The list is resized to the log count first, so every index set below exists; info is
        // declared inside the loop, so each lambda sees its own entry.
        logList.SetListSize(LogHistory.Instance.Count);
        for (int i = 0; i < LogHistory.Instance.Count; ++i) {
            var info = LogHistory.Instance[i];
            logList.SetItemAt<UnityEngine.UI.Text>(i, (UnityEngine.UI.Text text) => {
                text.text = info.condition;
            });
        }

    }
        

    public void OnClearLogsBtn() {
        LogHistory.Instance.Clear();
        UpdateView();
    }
}
