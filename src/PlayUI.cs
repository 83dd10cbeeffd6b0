/*
 * Drives the in-play HUD from the GameLogic passed to OnGameStart. It picks whether the limit
 * counter shows tries, time or nothing, shows the item button from stage 5, and hands the game to
 * the guide list and the item hint popup. Every frame it redraws the counters and, while UFOs are
 * paused, a whole-second countdown. The item button and the hint popup both lead to OnItemBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUI : MonoBehaviour {
	public TextControl tryCountText;
	public TextControl charCountText;
	public TextControl itemCountDownText;

	public GuideUIList guideUi;

	public Image tryCountIcon;
	public Sprite timeSprite;
	Sprite countSprite;

	public GameObject tryCountGroup;

	public GameItemButton itemBtn;

	public GameItemHintPopup gameItemHintPopup;
	public GetGameItemPopup getItemPopup;

	GameLogic gameLogic;

	public bool IsPaused
	{
		get
		{
			// True while any of the three popups is open.
			return guideUi.IsPopupActive || getItemPopup.IsPopupActive || gameItemHintPopup.IsPopupActive;
		}
	}

	void Awake() {
		countSprite = tryCountIcon.sprite;

		itemBtn.OnClick(OnItemBtn);
	}

	public void OnGameStart(GameLogic gameLogic) {
		this.gameLogic = gameLogic;
		if (gameLogic.LimitedTries > 0) {
			tryCountGroup.gameObject.SetActive(true);
			tryCountIcon.sprite = countSprite;
		} else if (gameLogic.LimitedTime > 0) {
			tryCountGroup.gameObject.SetActive(true);
			tryCountIcon.sprite = timeSprite;
		} else {
			tryCountGroup.gameObject.SetActive(false);
		}

		itemBtn.gameObject.SetActive(gameLogic.Stage >= 5);
		guideUi.OnGameStart(gameLogic);
		gameItemHintPopup.OnGameStart(gameLogic, OnItemBtn);
	}

	void Update() {
		UpdateUi();
	}

	void UpdateUi() {
		// Nothing is drawn until OnGameStart has supplied a game.
		if (gameLogic == null) return;
		if (gameLogic.LimitedTries > 0) {
			tryCountText.text = string.Format("{0:N0}", gameLogic.TryCountLeft);
		} else if (gameLogic.LimitedTime > 0) {
			tryCountText.text = string.Format("{0:N0}s", gameLogic.TimeLeft);
		}
		charCountText.text = string.Format("{0:N0}/{1:N0}", gameLogic.NumCharactersLeft, gameLogic.NumCharacters);

		if (gameLogic.IsUfosPaused) {
			var lastCountString = itemCountDownText.text;
			var currentCountString = Mathf.CeilToInt(gameLogic.PauseUfosTimeLeft).ToString();
			// Comparing strings makes the sound play once per whole-second change; for example,
			// 2.01 shows "3" and 1.99 shows "2", which gives one tick. The first paused frame also
			// ticks, because the text was empty.
			if (lastCountString != currentCountString) {
				itemCountDownText.text = currentCountString;
				AudioFx.OnCountDown();
			}
		} else {
			itemCountDownText.text = string.Empty;
		}
	}

	void OnItemBtn() {
		// Ignored while UFOs are already paused or the game is over.
		if (gameLogic == null || gameLogic.IsUfosPaused || gameLogic.IsGameOver)
			return;

		// During cooldown the click opens the get-item popup instead of spending an item.
		if (!LevelPlayData.CanUseGameItem) {
			getItemPopup.Show();
			return;
		}

		// The pause timer is set only if spending the item reports success.
		if (LevelPlayData.UseGameItem()) {
			gameLogic.PauseUfosTimeLeft = GameValues.PauseUfosItemTimeLength;
		}
	}
}
