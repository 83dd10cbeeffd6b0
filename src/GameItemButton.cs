/*
 * Refreshes an item button every frame from LevelPlayData: during cooldown it shows the seconds
 * left (rounded up) and the free icon, and it shows the item count only when it is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameItemButton : ButtonControl {
	public Image freeIconImage;
	public TextControl timeText;
	public TextControl countText;

	void Update() {
		var canUseGameItem = LevelPlayData.CanUseGameItem;
		timeText.text = canUseGameItem ? string.Empty : string.Format("{0}s",
			Mathf.CeilToInt(LevelPlayData.GameItemCoolTime));
		freeIconImage.enabled = !canUseGameItem;
		this.Button.interactable = true;
		int count = LevelPlayData.GameItemCount;
		if (count > 0) {
			countText.number = count;
		} else {
			countText.text = string.Empty;
		}
	}
}
