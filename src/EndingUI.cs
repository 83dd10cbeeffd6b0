/*
 * Shows an ending popup through a CanvasGroup. Show makes the popup visible and clickable, then
 * 0.1 s later slides the frame in from 500 units to the right while it spins one full turn, and
 * reveals the text when the motion ends. A click on the object closes it, but clicks are ignored
 * while onAnimation is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EndingUI : MonoBehaviour {
	public Transform frame;
	public Transform text;

	Vector3 framePos1;
	Vector3 framePos2;

	bool onAnimation;

	CanvasGroup cg;

	void Awake() {
		UIUtil.AddDelegate(gameObject.GetOrAddComponent<EventTrigger>(), EventTriggerType.PointerClick, (BaseEventData e) => {
			ClosePopup();
		});
		// The frame's resting position, captured once, is the target of every slide.
		framePos1 = frame.localPosition;
		framePos2 = framePos1 + Vector3.right * 500;

		cg = GetComponent<CanvasGroup>();
		cg.interactable = false;
		cg.blocksRaycasts = false;
		cg.alpha = 0;
	}

	void ClosePopup() {
		if (!onAnimation) {
			cg.interactable = false;
			cg.blocksRaycasts = false;
			cg.alpha = 0;
		}
	}

	public void Show() {
		onAnimation = true;

		frame.localPosition = framePos2;
		cg.interactable = true;
		cg.blocksRaycasts = true;
		cg.alpha = 1;
		text.gameObject.SetActive(false);

		Invoke("StartAnimation", 0.1f);
	}

	void StartAnimation() {
		StartCoroutine(Animation());
	}

	IEnumerator Animation() {
		yield return AniUtil.Duration(1, (float f) => {
			frame.localPosition = Vector3.Lerp(framePos2, framePos1, f);
			var a = Mathf.Lerp(-360, 0, f);
			frame.localRotation = Quaternion.Euler(0, 0, a);
		});
		text.gameObject.SetActive(true);
		onAnimation = false;
	}
}
