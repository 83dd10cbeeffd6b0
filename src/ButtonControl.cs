using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one action when the Button on the same object is clicked; OnClick replaces the action.
/// </summary>
public class ButtonControl : MonoBehaviour {
    [NonSerialized]
    Button button;
    [NonSerialized]
    Action onClick;
    [NonSerialized]
    bool listening;

    public Button Button {
        get {
            if (button == null) {
                button = GetComponent<Button>();
            }
            return button;
        }
    }

    protected virtual void Awake() {
        Listen();
    }

    public void OnClick(Action action) {
        onClick = action;
        Listen();
    }

    void Listen() {
        if (!listening) {
            listening = true;
            Button.onClick.AddListener(OnButtonClick);
        }
    }

    void OnButtonClick() {
        if (onClick != null) {
            onClick();
        }
    }
}
