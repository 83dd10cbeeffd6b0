/*
 * Front end for the platform game service, created on first use and kept across scene loads. It
 * supplies the Android implementation and maps leaderboards to ids from GameCenterIds.
 */
using UnityEngine;

public class GameCenter : GameCenterBase {
	private static GameCenter instance;
	private static readonly string prefsName = "DisableAutoGameCenterConnect";

	public static GameCenter Instance {
		get {
			return instance ?? CreateInstance ();
		}
	}

	private static GameCenter CreateInstance() {
		GameObject go = new GameObject ();
		go.name = "GameCenter";
		instance = go.AddComponent<GameCenter>();
		// impl must be assigned here, before Unity calls the base Start, which starts the service
		// and may log in through it.
		instance.Init ();

		DontDestroyOnLoad(go);

		return instance;
	}

	private void Init() {
		impl = new GameCenterAndroid (this);
	}

	void OnDisable() {
	}

	public void OnConnectionStatusChanged() {
		base.OnConnectionStatusChanged ();
	}

	public void CheckInit() {
	}

	public void ShowLeaderboardUI() {
		this.ShowLeaderboardUI (GameCenterIds.LeaderboardId());
	}

	public void ReportScore(long score, GameMode gameMode) {
		// LeaderboardIdOf returns the default leaderboard for every mode, so all scores go to one
		// board.
		this.ReportScore (score, GameCenterIds.LeaderboardIdOf (gameMode));
	}

	public void UpdateAchievements() {
	}
}
