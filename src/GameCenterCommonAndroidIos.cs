/*
 * Shared login and reporting logic for the Social-API backends. Login starts authentication only
 * once, tracked by the connecting flag, and the result is passed to GameCenter.OnConnectResult.
 * Subclasses supply the platform-specific UI and sharing parts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public abstract class GameCenterCommonAndroidIos : GameCenterImpl {
	protected GameCenter gameCenter;
	/// <summary>
	/// True from StartConnection until the authenticate callback runs; it stops Login from starting
	/// a second authentication.
	/// </summary>
	protected bool connecting = false;

	public abstract void Start();

	protected void StartConnection() {
		if(!Social.localUser.authenticated) {
			connecting = true;

			// Coroutines need a MonoBehaviour, so the GameCenter object runs this one.
			gameCenter.StartCoroutine(StartConnectionRT());
		}
	}

	private IEnumerator StartConnectionRT() {
		yield return new WaitForSeconds(0f);

		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

		Social.localUser.Authenticate(delegate(bool success) {
			// OnConnectResult runs before connecting is cleared, so its handlers still see
			// IsConnecting as true.
			gameCenter.OnConnectResult(success);
			connecting = false;

			if (!success) {
				Debug.LogError("Social.localUser.Authenticate failed!");
			}
		});
	}

	public abstract void OnShareBtn(string filePath, string msg);

	public void Destroy() {
	}

	public void Login() {
		if(!IsConnected && !connecting) {
			Debug.Log ("Login..");
			StartConnection ();
		}
	}

	public virtual bool Logout() {
		return false;
	}

	public void ReportScore(long score, string leaderboardID) {
		// The result is ignored, and a failed report is not retried.
		Social.ReportScore(score, leaderboardID, delegate(bool success) {
		});
	}

	public void ReportProgress(string id, float v) {
		Social.ReportProgress(id, v, delegate(bool success) {
		});
	}

	public bool IsConnected {
		get {
			return Social.localUser.authenticated;
		}
	}

	public bool IsConnecting {
		get {
			return connecting;
		}
	}

	public abstract void ShowLeaderboardUI(string id);

	public abstract void ShowAchievementsUI();

	public abstract string GetImageSaveDir();

	public abstract void OnRateBtn();
}
