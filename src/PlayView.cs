/*
 * Keeps the world background and the encouragement pop-up in step with a GameLogic. Two copies of
 * the background material share one texture, and one of them uses a gray shader. On each
 * time-lapse event the renderer switches to the gray copy while UFOs are paused. A new random
 * background texture is loaded only when the stage number changes.
 */
using System;
using UnityEngine;

public class PlayView : MonoBehaviour {
	public MeshRenderer worldBg;
	private Material bgMat1;
	private Material bgMat2;
	private int stage = 0;

	public EncouragementUI encouragement;
	private GameLogic gameLogic;

	public bool IsAnimationEnded { get { return encouragement.IsAnimationEnded; } }

	void Awake() {
		// Instantiate clones the material, so texture and shader changes stay off the shared
		// asset.
		bgMat1 = Instantiate<Material>(worldBg.sharedMaterial);
		bgMat2 = Instantiate<Material>(worldBg.sharedMaterial);
		bgMat2.shader = Shader.Find("Unlit/Gray");
		worldBg.sharedMaterial = bgMat1;
	}

	public float FindWorldHeight() {
		var camera = Camera.main;
		return camera.orthographicSize * 2;
	}

	public void OnGameStart(GameLogic gameLogic) {
		this.gameLogic = gameLogic;
		gameLogic.onTimeLapse += OnTimeLapse;
		gameLogic.onCaptured += (int ufoIndex, int charIndex, bool correct) => {
			encouragement.OnCapture(correct);
		};
		// The encouragement streak follows capture results and failures reported by the game.
		gameLogic.onFailed += encouragement.OnFailed;
		encouragement.Reset();
		if (stage != gameLogic.Stage) {
			stage = gameLogic.Stage;
			// The integer Random.Range excludes its upper bound, so this picks bg1 to bg4.
			int i = UnityEngine.Random.Range(1, 5);
			bgMat1.mainTexture = Resources.Load<Texture>(string.Format("textures/bg{0}", i));
			bgMat2.mainTexture = bgMat1.mainTexture;
		}
	}

	public void OnGameEnded() {
		this.gameLogic = null;
	}

	void OnTimeLapse(float deltaTime) {
		UpdateBgMaterial();
	}

	void UpdateBgMaterial() {
		if (gameLogic == null) return;
		var nextMat = gameLogic.IsUfosPaused ? bgMat2 : bgMat1;
		// The renderer's material is assigned only when it actually changes.
		if (!object.ReferenceEquals(nextMat, worldBg.sharedMaterial)) {
			worldBg.sharedMaterial = nextMat;
		}
	}

	public void UpdateView(float deltaTime) {
		if (gameLogic == null) return;
	}
}
