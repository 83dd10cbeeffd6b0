using UnityEngine;

public class UIFx : MonoBehaviour {

    public bool absValue;
    Vector3 basePos;

    [Range(0.1f, 10.0f)]
    public float time = 0.3f;
    public Vector3 delta = Vector2.up * 0.1f;

	// Use this for initialization
	void Start () {
        basePos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
        // One full sine cycle every "time" seconds; with absValue the offset stays on the delta
        // side and bounces twice per cycle.
        var t = Mathf.Sin(Time.time * Mathf.PI * 2 / time);
        if (absValue) {
            t = Mathf.Abs(t);
        }
        transform.localPosition = basePos + delta * t;
	}
}
