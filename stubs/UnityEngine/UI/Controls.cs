// Stands in for Unity's UI controls (UnityEngine.UI): Selectable, Button and Toggle. The host presses
// them through Unity's own API: button.onClick.Invoke(), toggle.isOn = v (raises onValueChanged).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Selectable : UIBehaviour {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent {}

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> {}

        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        /// Setting a different value raises onValueChanged with it.
        public bool isOn {
            get { return m_IsOn; }
            set {
                if (m_IsOn != value) {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
