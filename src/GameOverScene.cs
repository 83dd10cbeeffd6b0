/*
 * Result screen inside the play scene. When PlayScene activates it, it reads the last game result,
 * records progress, picks which buttons to show and reveals the UI. When it is deactivated, it
 * hides the UI and shows an interstitial ad if one exists. Start begins loading that ad ahead of
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScene : GameSceneControl
{
    public RectTransform failedUi;
    public ButtonControl playNextBtn;
    public TextControl stageText;
    public UIShowHideGroup uiGroup;
    public EndingUI ending;

    LastGameResult gameResult;

    public bool showInstant { get; set; }

    private void Start()
    {
        if (AdsHelper.normalAd != null)
        {
            AdsHelper.normalAd.StartLoad();
        }
    }

    public override void OnActiveScene()
    {
        if (IsActiveScene)
        {
            gameResult = GameData.Instance.lastGameResult;

            AnalyticsUtil.OnStartScene("GameResult " + gameResult.Result.gameMode);

            GameData.Instance.AddPlayCount(GameMode.EasyMode);
            if (gameResult.Result.Succeeded)
            {
                // Taking the max keeps a replay of an earlier stage from lowering progress. This
                // runs before the Next check below. Example with MaxStage 10 and ClearedStage 4: a
                // loss at stage 3 shows Next (3 < 5), but a loss at stage 5 does not.
                LevelPlayData.ClearedStage = Mathf.Max(LevelPlayData.ClearedStage, gameResult.Result.Stage);
            }
            {
                failedUi.gameObject.SetActive(!gameResult.Result.Succeeded);
                // Next is offered after a win below the last stage, or on any stage below the last
                // already passed before.
                playNextBtn.gameObject.SetActive((gameResult.Result.Succeeded && gameResult.Result.Stage < GameValues.MaxStage) ||
                    gameResult.Result.Stage < Mathf.Min(LevelPlayData.ClearedStage + 1, GameValues.MaxStage));
            }
            stageText.number = gameResult.Result.Stage;
            // showInstant is one-shot: it is reset here, so only the next activation skips the
            // show animation.
            if (showInstant)
            {
                showInstant = false;
                uiGroup.ShowInstant();
            }
            else
            {
                uiGroup.SetVisible(true);
            }
            // Winning the last stage also shows the ending.
            if (gameResult.Result.Succeeded && gameResult.Result.Stage == GameValues.MaxStage)
            {
                ending.Show();
            }
        }
        else
        {
            uiGroup.SetVisible(false);
            if (AdsHelper.normalAd != null)
            {
                AdsHelper.normalAd.Show(null);
            }
        }
    }

    public void OnHomeBtn()
    {
        MainScene.Load(playScene);
    }

    public void OnSelectStageBtn()
    {
        SelectStageScene.Load(playScene);
    }

    public void OnShareBtn()
    {
    }

    public void OnGachaBtn()
    {
    }
}
