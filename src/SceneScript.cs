/*
 * A base class for per-scene controllers. Awake registers the scene as Current, starts log
 * recording and builds a popup canvas matching the main canvas when none is assigned, then fades
 * the scene in. Start sets the drag threshold and plays the scene's music. Escape first closes an
 * open dialog and otherwise falls through to OnBackBtn. SaveData runs at most once per focus or
 * enable cycle: a flag that SaveData sets blocks further saves on destroy, quit or focus loss, and
 * regaining focus or being enabled clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SceneScript : MonoBehaviour {
    public Canvas mainCanvas;
    public Canvas popupCanvas;
    public DialogUISystem dialogs;
    public string bgmPath;
    public float bgmVolume = 1f;

    public static SceneScript Current { get; private set; }

    /// <summary>
    /// Set by SaveData. Overrides must call the base method, or every exit path calls SaveData
    /// again.
    /// </summary>
    bool saveDataCalled = false;

    protected float sceneFadeInTime = 0.3f;

    protected virtual void Awake() {
        Current = this;
        LogHistory.StartRecording();
        // Requires mainCanvas to be assigned and to carry a CanvasScaler, because its layer,
        // parent, camera, transform and scaler settings are copied.
        if (popupCanvas == null) {
            GameObject popupCanvasObj = new GameObject();
            popupCanvasObj.name = "PopupCanvas";
            popupCanvasObj.layer = mainCanvas.gameObject.layer;

            RectTransform popupRectTransform = popupCanvasObj.AddComponent<RectTransform>();
            // Placed as a sibling of the main canvas under the same parent.
            popupRectTransform.SetParent(mainCanvas.transform.parent);

            popupCanvas = popupCanvasObj.AddComponent<Canvas>();
            popupCanvas.sortingLayerName = "Popup";
            popupCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            popupCanvas.worldCamera = mainCanvas.worldCamera;
            popupCanvas.planeDistance = 10f;

            CanvasScaler popupScaler = popupCanvasObj.AddComponent<CanvasScaler>();
            popupCanvasObj.AddComponent<GraphicRaycaster>();

            // Copying the transform and scaler makes popup content scale and line up exactly like
            // the main UI.
            RectTransform mainRectTransform = mainCanvas.GetComponent<RectTransform>();
            popupRectTransform.localPosition = mainRectTransform.localPosition;
            popupRectTransform.localRotation = mainRectTransform.localRotation;
            popupRectTransform.localScale = mainRectTransform.localScale;
            popupRectTransform.sizeDelta = mainRectTransform.sizeDelta;

            CanvasScaler mainScaler = mainCanvas.GetComponent<CanvasScaler>();
            popupScaler.uiScaleMode = mainScaler.uiScaleMode;
            popupScaler.referenceResolution = mainScaler.referenceResolution;
            popupScaler.screenMatchMode = mainScaler.screenMatchMode;
            popupScaler.matchWidthOrHeight = mainScaler.matchWidthOrHeight;
            popupScaler.dynamicPixelsPerUnit = mainScaler.dynamicPixelsPerUnit;
            popupScaler.referencePixelsPerUnit = mainScaler.referencePixelsPerUnit;
        }

        // The fade is drawn on the popup canvas, above the main UI.
        FadeInOutScreen.StartFadeIn(popupCanvas, sceneFadeInTime, null);
    }

    protected virtual void OnDestroy() {
        if (ReferenceEquals(Current, this)) {
            // Cleared only by the scene that owns the slot, so a newer scene that has already
            // registered keeps it.
            Current = null;
        }
        if (!saveDataCalled) {
            SaveData();
        }
    }

    protected virtual void OnApplicationQuit() {
        if (!saveDataCalled) {
            SaveData();
        }
    }

    protected virtual void OnApplicationFocus(bool focusStatus) {
        if (focusStatus) {
            // Regaining focus re-arms saving. Example: losing focus saves and sets the flag, a
            // quit during that time skips saving, and refocusing allows the next loss to save
            // again.
            saveDataCalled = false;
        } else if (!saveDataCalled) {
            SaveData();
        }
    }

    protected virtual void OnEnable() {
        saveDataCalled = false;
    }

    protected virtual void Start() {
        if (EventSystem.current != null) {
            // Example: a 1080-pixel-high camera gives 16.2, which truncates to 16, while 200
            // pixels gives 3 and is raised to the minimum of 5.
            EventSystem.current.pixelDragThreshold = Mathf.Max(5, (int)(Camera.main.pixelHeight * 0.015f));

        } else {
            Debug.LogError("EventSystem not found!");
        }

        if (!string.IsNullOrEmpty(bgmPath)) {
            AudioFx.PlayBgm(bgmPath, bgmVolume);
        }
    }

    protected virtual void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // A handled dialog consumes the key, so the back action runs only when no dialog is
            // showing.
            if (!OnDialogEscapeKey()) {
                OnBackBtn();
            }
        }
    }

    protected virtual bool OnDialogEscapeKey() {
        if (dialogs != null && dialogs.CurrentDialog != null) {
            dialogs.HideDialog();
            return true;
        }
        return false;
    }

    public virtual void OnBackBtn() {
        OnEscapeKey();
    }

    public virtual void OnEscapeKey() {}

    public virtual void OnIapInitialized() {}

    protected virtual void SaveData() {
        saveDataCalled = true;
    }
}
