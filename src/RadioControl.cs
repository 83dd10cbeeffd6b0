/*
 * Shows a radio pickup at a random spot along a horizontal range and, when a flying character
 * enters its trigger, reports it to the context and plays a pickup sound.
 */
using UnityEngine;

public class RadioControl : MonoBehaviour {
	[System.NonSerialized]
	public int index;
	[System.NonSerialized]
	public RadioControlContext context;

	void Awake() {
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void Show(Vector3 startPos,  float range) {
		gameObject.SetActive(true);
		// Placed between 0 and range units right of startPos.
		transform.localPosition = startPos + Vector3.right * UnityEngine.Random.Range(0f, range);
	}

	void OnTriggerEnter2D(Collider2D collider) {
		var fc = collider.GetComponent<FlyingCharacter>();
		if (fc && context != null) {
			context.OnTouchRadio(this, fc);
			AudioFx.OnGetRadio();
		}
	}
}
