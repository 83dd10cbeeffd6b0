/*
 * Draws a predicted shot path as a row of dot images placed on FireLine points. Init must run
 * before UpdateLine, which recomputes the path and moves the dots. The first lineOffset points
 * near the start are skipped, so the pool holds MaxPointCount minus lineOffset dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireLineView : MonoBehaviour {
	public Image dotImage1;
	Image[] images;

	CanvasGroup cg;

	static readonly int lineOffset = 5;

	float fireLineTexOffset;

	FireLine fireLine;

	void Awake() {
		cg = MeshRendererUtil.GetOrAddComponent<CanvasGroup>(gameObject);
        cg.interactable = false;

        images = new Image[FireLine.MaxPointCount - lineOffset];
		images[0] = dotImage1;
		for (int i = 1; i < images.Length; ++i) {
			images[i] = Util.Instantiate<Image>(dotImage1.gameObject, transform);
			images[i].name = i.ToString();
		}
	}

	void Update() {
		fireLineTexOffset = (fireLineTexOffset + Time.deltaTime * 4) % 1;
	}

    public void Init(PhysicsSetting physicsSetting) {
        fireLine = new FireLine(physicsSetting);
    }

    public void Show(bool v) {
		cg.alpha = v ? 1 : 0;
	}

	public void UpdateLine(Vector2 pos, Vector2 vel, Vector2 g) {
		fireLine.UpdatePoints(pos, vel, g);

		for (int i = 0; i < fireLine.PointCount - lineOffset; ++i) {
			// Points are relative to the start, so adding this object's position puts the dots in
			// world space.
			images[i].transform.position = fireLine.PointAt(i + lineOffset) + transform.position;
		}
	}
}
