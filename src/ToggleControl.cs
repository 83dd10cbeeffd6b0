/*
 * Shows or hides a toggle's checkmark graphic whenever the toggle value changes, by setting the
 * alpha of a CanvasGroup on it and adding one if it has none.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleControl : MonoBehaviour {

    Graphic onGraphic;

    void Awake() {
        // Expects a Toggle on the same object; the graphic is captured once here.
        var toggle = GetComponent<Toggle>();
        onGraphic = toggle.graphic;
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(bool v) {
        if (onGraphic == null) {
            return;
        }

        var cg = onGraphic.GetComponent<CanvasGroup>();
        if (cg == null) {
            cg = onGraphic.gameObject.AddComponent<CanvasGroup>();
        }
        cg.alpha = v ? 1 : 0;
    }

}
