/*
 * Shows a one-time hint popup at the start of stage 5 and runs the caller's action when its button
 * is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameItemHintPopup : MonoBehaviour
{
    public ButtonControl button;
    Action action;

    /// <summary>
    /// Kept in player prefs, so once it is set to 1 the hint does not show again on this device.
    /// </summary>
    static PlayerPrefInt hintOnce = new PlayerPrefInt("game_item_hint_once1", 0);

    public bool IsPopupActive
    {
        get
        {
            return isActiveAndEnabled;
        }
    }

    private void Awake()
    {
        button.OnClick(OnClick);
    }

    void OnClick()
    {
        gameObject.SetActive(false);
        action();
        action = null;
    }

    public void OnGameStart(GameLogic gameLogic, Action action)
    {
        if (gameLogic.Stage != 5)
        {
            return;
        }
        if (hintOnce.Value != 0)
        {
            return;
        }
        // The flag is set before the popup shows, so the hint counts as seen even if it is never
        // clicked.
        hintOnce.Value = 1;

        this.action = action;
        gameObject.SetActive(true);
    }
}
