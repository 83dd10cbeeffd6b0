/*
 * Binds a Toggle to AudioFx.AudioEnabled. The child graphic named off shows while audio is
 * disabled, and turning the toggle on saves the setting and then plays a click on the re-enabled
 * source.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioToggleBtn : MonoBehaviour {
	private Graphic offImg;

	void Start() {
		Transform img = transform.FindChild("off");
		if(img != null) {
			offImg = img.GetComponent<Graphic>();
		}

		Toggle toggle = GetComponent<Toggle>();
		toggle.isOn = AudioFx.Instance.AudioEnabled;
		if(offImg != null) {
			offImg.enabled = !toggle.isOn;
		}

		toggle.onValueChanged.AddListener(delegate(bool v) {
			AudioFx.Instance.AudioEnabled = v;
			if(offImg != null) {
				offImg.enabled = !v;
			}

			if(v) {
				AudioFx.OnButtonClick();
			}
        });
	}
}
