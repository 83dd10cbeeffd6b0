/// <summary>
/// Builds in-app product ids and reads their count labels. GameItem(2) gives "game_item_1_2".
/// GetGameItemCountAt splits countDesc at its first space, so "100 Gems" becomes "100" and "Gems".
/// Text with no space stays whole with an empty second part, and empty text gives two empty parts.
/// </summary>
public class IapProducts {
	public static readonly int NumGameItems = 4;

	public static string GameItem(int id) {
		return string.Format ("game_item_1_{0}", id);
	}

	// 캐쉬 타입이므로 하드코딩
	public static void GetGameItemCountAt(int i, out string count1, out string count2) {
		var info = GameResources.Instance.Data.FindProductWithId (GameItem (i));
		if (!string.IsNullOrEmpty (info.countDesc)) {
			string[] each = info.countDesc.Split (new char[] { ' ' }, 2);
			if (each.Length > 1) {
				count1 = each [0];
				count2 = each [1];
			} else {
				count1 = info.countDesc;
				count2 = string.Empty;
			}
		} else {
			count1 = count2 = string.Empty;
		}
	}

	public static int GetGameItemCountFromProductId(string id) {
		return GameResources.Instance.Data.FindProductWithId (id).count;
	}
}
