/*
 * Backend used when no game service is available. It is never connected, and Login reports failure
 * at once.
 */
using UnityEngine;

public class GameCenterNone : GameCenterImpl {
	private GameCenter gameCenter;

	public GameCenterNone(GameCenter gameCenter) {
		this.gameCenter = gameCenter;
	}

	public void Start() {
	}

	public void Destroy() {
	}

	public void Login() {
		// No Impl
		gameCenter.OnConnectResult (false);
		Debug.Log ("Login..NoImpl");
	}

	public bool Logout() {
		// No Impl
		Debug.Log ("Logout..NoImpl");
		// Returning false leaves the login count untouched in GameCenterBase.Logout.
		return false;
	}

	public bool IsConnected {
		get {
			return false;
		}
	}

	public bool IsConnecting {
		get {
			return false;
		}
	}

	public void ReportScore(long score, string leaderboardID) {
	}

	public void ReportProgress(string id, float v) {
	}

	public void ShowLeaderboardUI(string id) {
	}

	public void ShowAchievementsUI () {
	}

	public void OnShareBtn(string filePath, string msg) {
		Debug.Log ("OnShareBtn: " + msg + " - " + filePath);
	}

	public string GetImageSaveDir() {
		return Application.persistentDataPath;
	}

	public void UnlockAchievementCharacter(int index) {
	}

	public void UnlockAchievementPageWithId(int index) {
	}

	public void OnRateBtn() {
		Debug.Log ("OnRateBtn: NotImpl");
	}
}
