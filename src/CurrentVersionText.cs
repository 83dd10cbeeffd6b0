/*
 * Shows CurrentBundleVersion.version in the Text component on the same object, also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CurrentVersionText : MonoBehaviour {
    void Start() {
        Text label = base.GetComponent<Text>();
        if (label) {
            label.text = CurrentBundleVersion.version;
        }
    }
}
