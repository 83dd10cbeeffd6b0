/*
 * Pulses an Image's alpha between its original value and half of it, with one full cycle every
 * 1/blinkSpeed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiBlink : MonoBehaviour {
	public float blinkSpeed = 1f;
	Image image;
	Color originColor;
	Color nextColor;
	float time;

	void Awake() {
		image = GetComponent<Image>();
		originColor = image.color;
		nextColor = originColor.WithA(originColor.a * 0.5f);
	}

	void Update() {
		time = (time + Time.deltaTime * blinkSpeed) % 1;
		// |2t−1| runs 1 → 0 → 1 over each cycle, so the color eases from half alpha to the
		// original and back.
		var p = Mathf.SmoothStep(0, 1, Mathf.Abs(time * 2 - 1));
		image.color = Color.Lerp(originColor, nextColor, p);
	}
}
