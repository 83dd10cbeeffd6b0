/*
 * Hosts the play screen and the result screen in one Unity scene and switches between them.
 * SetScene keeps one current sub-screen and deactivates the old one before activating the new, so
 * each shows or hides itself through OnActiveScene. The escape key is first offered to the current
 * sub-screen; if it is not handled, the game returns to the main scene.
 */
using UnityEngine;

public class PlayScene : SceneScript
{
	public static readonly string sceneName = "Play";
    /// <summary>
    /// Static, so it survives the scene load. Load clears it and LoadResultView sets it.
    /// </summary>
    public static bool startGameResultView;

    public PlayControl playScene;

    public GameOverScene gameOverScene;

    GameSceneControl currentScene;

    public Renderer backgroundMesh;

	public static void Load(SceneScript prevScene)
	{
        startGameResultView = false;
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
	}

    public static void LoadResultView(SceneScript prevScene)
    {
        startGameResultView = true;
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
    }

    void SetScene(GameSceneControl s)
    {
        var oldScene = currentScene;
        currentScene = s;
        // Setting the same scene again does nothing, so OnActiveScene does not rerun.
        if ( oldScene != currentScene )
        {
            if ( oldScene != null )
            {
                oldScene.IsActiveScene = false;
            }
            if ( currentScene != null )
            {
                currentScene.IsActiveScene = true;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        bgmPath = "bgm/bgm";
        bgmVolume = 0.3f;
        // These back references let both sub-screens call back into this scene.
        playScene.playScene = this;
        gameOverScene.playScene = this;
        FadeInOutScreen.StartFadeIn(popupCanvas, 0.2f);
    }

    protected override void Start()
    {
        base.Start();
        UpdateBackgroundMat();

        Debug.Log( "PrevScene: " + LoadingScene.prevSceneName);

        // StartScene runs 0.01 s later rather than inside Start.
        Invoke(nameof(StartScene), 0.01f);
    }

    void UpdateBackgroundMat()
    {
    }

    public override void OnEscapeKey()
    {
        if ( currentScene != null )
        {
            if (currentScene.OnEscapeKey() )
            {
                return;
            }
        }

        // Deactivating first lets the current sub-screen hide itself before the main scene loads;
        // the result screen also shows its ad at this point.
        SetScene(null);
        MainScene.Load(this);
    }

    void StartScene()
    {
        SetScene(playScene);
    }

    public void OnGameOver(){
        SwitchToGameOverScene();
    }

    void SwitchToGameOverScene()
    {
        SetScene(gameOverScene);
    }

    public void OnPlayAgainBtn(){
        SetScene(playScene);
    }

    public void OnPlayNextBtn()
    {
        // The read is clamped, so Next moves at most to the stage after the last cleared one. With
        // 4 cleared, stage 4 becomes 5, while stage 5 stays at 5.
        LevelPlayData.CurrentStage++;
        SetScene(playScene);
    }

    public void OnAchievementsBtn(){
        SetScene (null);
    }

    public void OnCharBtn(){
        SetScene (null);
    }

    public void OnHelpBtn(){
        MainScene.ShowHelp(popupCanvas);
    }

    void DoShareGameResult( int score ){
    }

    void OnGameOverScreenshotShareOk(int rewardCoins){
    }
}
