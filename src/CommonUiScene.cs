/*
 * Scene script whose public handlers back UI buttons: show and hide a loading popup under a fixed
 * name, and open the log viewer. Its lifecycle overrides only call through to SceneScript.
 */
using UnityEngine;

public class CommonUiScene : SceneScript {

    protected override void Awake() {
        base.Awake();
    }
	
    protected override void Start() {
        base.Start();
    }

    protected override void Update() {
        base.Update();
    }

    // btns

    // -- LoadingPopup Control
    public void OnShowLoadingPopup() {
        LoadingPopup.Show("LoadingPopup", string.Empty, 5f);
    }
	
    public void OnHideLoadingPopup() {
        LoadingPopup.Hide("LoadingPopup");
    }

    public void OnShareScreenshotBtn() {
    }

    public void OnLogsBtn() {
        LogViewPopup.Show(popupCanvas);
        Debug.Log("OnLogsBtn " + UnityEngine.Random.Range(0, 100));
    }

}
