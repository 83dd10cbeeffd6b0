#if ENABLE_GPGS
using GooglePlayGames;
#endif
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class GameCenterBase : MonoBehaviour {
	public event Action<bool> onConnectResult = delegate {};
	public event Action onConnectionStatusChanged = delegate {};

	protected GameCenterImpl impl;

	public bool IsConnected {
		get {
			return (impl != null) && impl.IsConnected;
		}
	}

	public bool IsConnecting {
		get {
			return (impl != null) && impl.IsConnecting;
		}
	}

	private void Start() {
		impl.Start ();

		if(GameData.Instance.AutoLoginFlag) {
			Login ();
		}
	}

	public void Login() {
		impl.Login ();
	}

	public void Logout() {
		if(impl.Logout()) {
			GameData.Instance.LoginCount = 0;
		}
	}

	public void ReportScore(long score, string leaderboardID) {
		if (IsConnected) {
			impl.ReportScore (score, leaderboardID);
		}
	}

	public void ReportProgress(string id, float v) {
		if (IsConnected) {
			impl.ReportProgress (id, v);
		}
	}

	public void ShowLeaderboardUI(string id) {
		Debug.Log ("ShowLeaderboardUI: " + id);
		if (IsConnected) {
			impl.ShowLeaderboardUI (id);
		} else {
			Login ();
		}
	}

	public void ShowAchievementsUI() {
		if(IsConnected) {
			impl.ShowAchievementsUI();
		} else {
			Login();
		}
	}

	public void OnConnectionStatusChanged() {
		onConnectionStatusChanged ();
	}

	public void OnConnectResult(bool success) {
		Debug.Log ("OnConnectResult: " + success);

		if (success) {
			// 내부 카운터.
			GameData.Instance.LoginCount++;

			StartCoroutine("OnAfterLoginLogicRt");
		} else {
			GameData.Instance.LoginCount = 0;
		}

		onConnectResult (success);
		onConnectionStatusChanged ();
	}

	private IEnumerator OnAfterLoginLogicRt() {
		GameData.Instance.OnGameCenterConnected ();
		yield break;
	}

	////////////////////////////////////////////////////////
	// 친구초대

	public void OnShareBtn(string text) {
		StartCoroutine(OnShareBtnRt(text));
	}

	private IEnumerator OnShareBtnRt(string text) {
		yield return new WaitForEndOfFrame();

        string msg = string.Format("{0}\n{1}", text, GameResources.Instance.Data.shareUrl);

		impl.OnShareBtn(string.Empty, msg);
	}

	private string SaveScreenShot() {
		Camera mainCamera = Camera.main;

		string filePath = impl.GetImageSaveDir () + "/screenshot.jpg";

		Debug.Log (filePath);

		Texture2D screenShot = new Texture2D(mainCamera.pixelWidth, mainCamera.pixelHeight, TextureFormat.RGB24, false);
		screenShot.ReadPixels(new Rect(0f, 0f, screenShot.width, screenShot.height), 0, 0);
		byte[] imgData = screenShot.EncodeToJPG();
		GameObject.Destroy(screenShot);

		File.WriteAllBytes(filePath, imgData);

		return filePath;
	}

    public void OnRateBtn () {
        impl.OnRateBtn();
    }
}
