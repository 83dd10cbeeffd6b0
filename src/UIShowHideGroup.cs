/*
 * Shows or hides together every direct child that has a UIShowHideControl, is active and is not in
 * manual mode, using a 0.5 s slide. Unless manualMode is set, the group shows its children in
 * Start.
 */
using UnityEngine;
using System;

public class UIShowHideGroup : MonoBehaviour {
    public bool manualMode;
    public float showDelay = 0f;

    bool visible;

    void Start() {
        // The group sits at its parent's origin, and the children slide relative to it.
        transform.localPosition = Vector3.zero;
        if (!manualMode) {
            SetVisible(true);
        }
    }
	
    void ForeachControls(Action<UIShowHideControl> f) {
        for (int i = 0; i < transform.childCount; i ++) {
            var control = transform.GetChild(i).GetComponent<UIShowHideControl>();
            // Only direct children are visited; inactive or manual-mode controls are skipped.
            if (control != null && control.gameObject.activeInHierarchy && !control.manualMode) {
                f(control);
            }
        }
    }
	
    public void SetVisible(bool newVisible) {
        // visible starts false, so a first SetVisible(false) does nothing.
        if (visible != newVisible) {
            visible = newVisible;
            if (visible) {
                ShowUi();
            } else {
                HideUi();
            }
        }
    }
	
    void HideUi() {
        float time = 0.5f;
        ForeachControls((UIShowHideControl p) => {
            p.Hide(time);
        });
    }
	
    void ShowUi() {
        float time = 0.5f;
        ForeachControls((UIShowHideControl p) => {
            p.Show(time, showDelay);
        });
    }

    public void ShowInstant() {
        // visible is set without checking, and children that are already visible ignore Show; the
        // others jump into place at once.
        visible = true;
        float time = 0f;
        ForeachControls((UIShowHideControl p) => {
            p.Show(time, 0f);
        });
    }
}
