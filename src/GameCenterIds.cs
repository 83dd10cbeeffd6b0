using System.Reflection;

internal static class GameCenterIds {
	public static string Name(string id) {
		string name = FindNameOf (id);
		return name;
	}

	private static string FindNameOf(string id) {
		string name = id.ToString();

		var t = typeof(GPGSIds);
		var fieldInfo = t.GetField(name, BindingFlags.Public | BindingFlags.Static);

		if(fieldInfo == null) {
			return string.Empty;
		}
		string ret = fieldInfo.GetValue(null).ToString();
		return ret;
	}

	public static string LeaderboardId() {
		return Name (GameResources.Instance.Data.DefaultLeaderboardId);
	}

	public static string LeaderboardIdOf(GameMode gameMode) {
			return LeaderboardId ();
	}
}
