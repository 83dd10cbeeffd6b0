/*
 * Script for the title scene. Awake fades the screen in, sets the background music and starts the
 * Facebook SDK: it initializes the SDK on first use, or reports activation if it is already up,
 * and logs an activate event a moment later. Buttons lead to stage selection, the store rating
 * page, the guide popup and a language cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity; 

public class MainScene : SceneScript {

	public static readonly string sceneName = "Main";

	public static void Load(SceneScript prevScene)
	{
		LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
	}

	void InitRenderingQuality()
	{
	}

    protected override void Awake()
    {
        base.Awake();
        FadeInOutScreen.StartFadeIn(popupCanvas, 0.2f);
        bgmPath = "bgm/bgm";

        // FB.Init completes later. InitCallback reports activation once it finishes, and
        // OnHideUnity is called when the SDK covers or uncovers the game.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }

        StartCoroutine("ExecuteLogEvent");
    }

    protected override void Start () {
		base.Start();
		AnalyticsUtil.OnStartScene("Main");
		InitRenderingQuality();
	}

	public void OnStartGameEasyBtn() {
		StartGame (GameMode.EasyMode);
	}

	public void OnStartGameNormalBtn(){
		StartGame (GameMode.NormalMode);
	}

	public void OnStartGameHardBtn() {
		StartGame (GameMode.HardMode);
	}

	/// <summary>
	/// Each difficulty button ends up here and opens stage selection.
	/// </summary>
	public void StartGame(GameMode mode) {
        SelectStageScene.Load(this);
	}

	public void OnReviewBtn() {
		var url = GameResources.Instance.StoreRateUrl;
		// An empty URL means nothing opens.
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
	}

	public void OnShareBtn() {
	}

	public void OnHelpBtn(){
		ShowHelp(popupCanvas);
	}

	/// <summary>
	/// Static and shared with PlayScene, which opens the same guide on its own canvas.
	/// </summary>
	public static void ShowHelp(Canvas popupCanvas)
	{
		AnalyticsUtil.Event("Guide", "GuidePopup", "Guide in Main Scene");
		PopupMessage.ShowDialog(popupCanvas, "GuidePopup", GameResources.Instance.guidePopup);
	}

	public void OnLanguageBtn() {
		// The language cycles English, Korean, Japanese, Chinese, Spanish. Spanish and any other
		// language go back to English.
		switch (Translations.Instance.CurrentLanguage) {
		case SystemLanguage.English:
			Translations.Instance.LoadData (SystemLanguage.Korean);
			break;
		case SystemLanguage.Korean:
			Translations.Instance.LoadData (SystemLanguage.Japanese);
			break;
		case SystemLanguage.Japanese:
			Translations.Instance.LoadData (SystemLanguage.Chinese);
			break;
		case SystemLanguage.Chinese:
			Translations.Instance.LoadData (SystemLanguage.Spanish);
			break;
		default:
			Translations.Instance.LoadData (SystemLanguage.English);
			break;
		}
	}

    private IEnumerator ExecuteLogEvent()
    {
        // Waits 0.1 s of real time, which still passes when timeScale is 0, before logging.
        yield return new WaitForSecondsRealtime(0.1f);
        FB.LogAppEvent("fb_mobile_activate_app");
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 pauses the game while the SDK covers it, and 1 resumes it.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
