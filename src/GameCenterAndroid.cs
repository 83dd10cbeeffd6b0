/*
 * Google Play Games backend. Start configures and activates the Play Games platform with saved
 * games enabled, and after that the Unity Social calls used here and in the shared base go to Play
 * Games.
 */
using UnityEngine;

public class GameCenterAndroid : GameCenterCommonAndroidIos {
	public GameCenterAndroid(GameCenter gameCenter) {
		this.gameCenter = gameCenter;
	}

	public override void Start() {
		// recommended for debugging:
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = 
			new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().EnableSavedGames()
			.Build();

		// Activate the Google Play Games platform
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);

		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate ();
	}

	public override bool Logout() {
		if (IsConnected) {
			Debug.Log ("Logout..");
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut ();
			// Listeners are told that the status changed, and returning true lets
			// GameCenterBase.Logout reset the login count.
			GameCenter.Instance.OnConnectionStatusChanged ();
			return true;
		}
        return false;
	}

	public override void ShowLeaderboardUI(string id) {
		if (IsConnected) {
			// GameCenterIds.Name gives an empty string for an unknown id, and in that case the
			// general leaderboard list is shown instead of one board.
			if(string.IsNullOrEmpty(id)) {
				Social.ShowLeaderboardUI();
			} else {
				GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
			}
		}
	}

	public override void ShowAchievementsUI() {
		if (IsConnected) {
			Social.ShowAchievementsUI();
		}
	}

	public override void OnShareBtn(string filePath, string msg) {
	}

	public override string GetImageSaveDir() {
        return string.Empty;
	}
    
    public override void OnRateBtn () {
    }
}
