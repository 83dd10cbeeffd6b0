/*
 * Slides a UI element with iTween between its original position and a spot 1500 units opposite to
 * direction, and raises onShow on each visibility change. It starts hidden. Show and Hide ignore
 * calls that would not change visibility. A lifeTime above zero schedules an automatic Hide.
 */
using UnityEngine;
using System;


public class UIShowHideControl : MonoBehaviour {
    public event Action<bool> onShow = (bool v) => { };

    public float showDelay = 0;
    public float hideDelay = 0;
    public float lifeTime = -1;
    public bool manualMode;
    public bool debug = false;
    public Vector3 direction = Vector3.left;

    Vector3 originalPos;
    Vector3 hidePos;
    bool curVisible;
    RectTransform rect;

    void Awake() {
        rect = GetComponent<RectTransform>();
        originalPos = rect.localPosition;
        if (debug) {
            Debug.LogFormat("<color=yellow>UIShowHideControl({0}).Awake originalPos={1} </color>", name, originalPos);
        }
        // Example: with direction left, the hidden spot is 1500 units to the right of the original
        // position.
        hidePos = originalPos - direction * 1500;
        curVisible = false;
        // No event is raised while hiding during Awake.
        HideInstant(false);
    }
	
    public void HideInstant(bool fireEvent = true) {
        curVisible = false;
        // Stops any running slide so it cannot carry the element back into view.
        iTween.Stop(gameObject);
        rect.localPosition = hidePos;
        CancelInvoke("OnEndOfLife");
        if (fireEvent) {
            onShow(curVisible);
        }
    }
	
    public void Show(float time = 0.5f, float delay = 0) {
        if (curVisible) {
            return;
        }
        curVisible = true;
        onShow(curVisible);
        // Show's delay adds to showDelay, while Hide uses only hideDelay.
        MoveTo(originalPos, time, showDelay + delay, "easeOutQuad");
        if (lifeTime > 0) {
            // The lifetime counts from when the slide-in starts, not from when it ends.
            Invoke("OnEndOfLife", showDelay + delay + lifeTime);
        }
    }
	
    public void Hide(float time = 0.5f) {
        if (!curVisible) {
            return;
        }
        curVisible = false;
        onShow(curVisible);
        MoveTo(hidePos, time, hideDelay, "easeInQuad");
        CancelInvoke("OnEndOfLife");
    }
	
    void OnEndOfLife() {
        Hide();
    }
	
    void MoveTo(Vector3 localPos, float time, float delay, string easetype) {
        if (time > 0) {
            // iTween is given a world position here, so the local target is converted through the
            // parent.
            var worldPos = rect.parent.TransformPoint(localPos);
            iTween.MoveTo(gameObject, iTween.Hash("position", worldPos, "time", time, "delay", delay, "easetype", easetype));
        } else {
            // With zero time the element jumps at once and the delay is ignored.
            rect.localPosition = localPos;
        }
    }
}
