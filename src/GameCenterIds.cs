/*
 * Resolves ids by reading the public static GPGSIds field with the given name, and returns an
 * empty string for an unknown name.
 */
using System.Reflection;

internal static class GameCenterIds {
	public static string Name(string id) {
		return FindNameOf (id);
	}

	private static string FindNameOf(string id) {
		var fieldInfo = typeof(GPGSIds).GetField(id, BindingFlags.Public | BindingFlags.Static);

		if(fieldInfo == null) {
			return string.Empty;
		}
		return fieldInfo.GetValue(null).ToString();
	}

	public static string LeaderboardId() {
		return Name (GameResources.Instance.Data.DefaultLeaderboardId);
	}

	public static string LeaderboardIdOf(GameMode gameMode) {
			// Every game mode maps to the default leaderboard.
			return LeaderboardId ();
	}
}
