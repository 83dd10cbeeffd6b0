// Host part (not a stand-in): the scenes Start, Loading, Main, Debug and CommonUi, built as the Unity
// editor would have saved them: objects, the fields the editor sets, and each button wired to the
// scene method it calls. No game logic here.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds five scenes from code, one static builder per scene. EnableAuCheck is the only state
/// shared between builds. BuildStart reads it every time it runs, so a change to it affects only
/// the Start scenes built after that change.
/// </summary>
static class MainScenes {
    // StartScene.enableAuCheck as set in the editor: off, unless the program is started with --au-check.
    public static bool EnableAuCheck = false;

    /// <summary>
    /// Maps each scene name to its builder. Loading and Main use the sceneName their scene classes
    /// declare. Start, Debug and CommonUi are plain literals, so any lookup by those names has to
    /// match these strings exactly.
    /// </summary>
    public static void Register() {
        EngineHost.RegisterScene("Start", BuildStart);
        EngineHost.RegisterScene(LoadingScene.sceneName, BuildLoading);
        EngineHost.RegisterScene(MainScene.sceneName, BuildMain);
        EngineHost.RegisterScene("Debug", BuildDebug);
        EngineHost.RegisterScene("CommonUi", BuildCommonUi);
    }

    // Start: logo, licence message, Exit button (shown when the check refuses).
    static void BuildStart() {
        Camera cam;
        // Basics hands back the camera through the out parameter, but BuildStart keeps only the
        // canvas; cam is not used further.
        var canvas = SceneKit.Basics(out cam);
        var logo = SceneKit.Image("Logo", canvas.transform, "textures/logo");
        SceneKit.Place(logo, 0, 200, 600, 600);

        // The message starts empty. It reaches StartScene as msgText below, so any text it later
        // shows comes from that component.
        var msgText = SceneKit.Text("MsgText", canvas.transform, string.Empty, 40);
        SceneKit.Place(msgText, 0, -300, 1000, 300);
        // StartScene is created before the Exit button so that scene.OnExitBtn exists and can be
        // wired as the button's click handler.
        var scene = SceneKit.Obj("StartScene").AddComponent<StartScene>();
        var exitBtn = SceneKit.LocalizedButton("ExitBtn", canvas.transform, "Exit", scene.OnExitBtn);
        SceneKit.Place(exitBtn, 0, -600, 400, 140);

        // These assignments fill the fields the editor would set. They come after every object
        // they point to has been made.
        scene.mainCanvas = canvas;
        scene.msgText = msgText;
        scene.exitBtn = exitBtn;
        // The static flag is copied at build time rather than read live by the scene.
        scene.enableAuCheck = EnableAuCheck;
    }

    // Loading: a short in-between scene with a label.
    static void BuildLoading() {
        // Unlike the other scenes, Loading makes its camera and canvas separately instead of
        // through Basics. Its label is never placed, so it keeps whatever position SceneKit gives
        // it.
        var cam = SceneKit.MainCamera();
        var canvas = SceneKit.Canvas("Canvas", cam);
        SceneKit.Localized("LoadingText", canvas.transform, "Loading", 56);
        SceneKit.Obj("LoadingScene").AddComponent<LoadingScene>();
    }

    // Main: the menu (modes, review, help, language, share, sound), jumping characters, daily bonus.
    static void BuildMain() {
        Camera cam;
        var canvas = SceneKit.Basics(out cam);
        // MainScene is created before any button so its handlers can be passed as click targets.
        var scene = SceneKit.Obj("MainScene").AddComponent<MainScene>();
        scene.mainCanvas = canvas;
        var ui = canvas.transform;

        var title = SceneKit.Image("Title", ui);
        SceneKit.Place(title, 0, 650, 900, 360);
        // The Title image is made without a sprite path, unlike Logo; LocalizedSprite is given
        // only the path prefix "textures/title_".
        title.gameObject.AddComponent<LocalizedSprite>().assetFilePath = "textures/title_";
        var titleFx = title.gameObject.AddComponent<UIFx>();
        titleFx.time = 2f;
        titleFx.delta = new Vector3(0, 10, 0);

        var easy = SceneKit.LocalizedButton("EasyBtn", ui, "Easy", scene.OnStartGameEasyBtn);
        // The mode buttons stand at y 200, 20 and -160. That is 180 units apart, and with a height
        // of 140 this leaves a 40-unit gap between them.
        SceneKit.Place(easy, 0, 200, 480, 140);
        // The glow is a child of the Easy button and stretched over it, so it moves and hides
        // along with the button.
        var glow = SceneKit.Image("EasyBtnGlow", easy.transform);
        SceneKit.Stretch(glow);
        glow.gameObject.AddComponent<UiBlink>().blinkSpeed = 1f;
        var normal = SceneKit.LocalizedButton("NormalBtn", ui, "Normal", scene.OnStartGameNormalBtn);
        SceneKit.Place(normal, 0, 20, 480, 140);
        var hard = SceneKit.LocalizedButton("HardBtn", ui, "Hard", scene.OnStartGameHardBtn);
        SceneKit.Place(hard, 0, -160, 480, 140);

        var help = SceneKit.LocalizedButton("HelpBtn", ui, "Help", scene.OnHelpBtn);
        // The bottom row sits at x -330, 0 and 330. Buttons 300 wide and 330 apart leave 30 units
        // between them. The language name goes 100 units under Language, and Share goes under Help
        // at y -580.
        SceneKit.Place(help, -330, -420, 300, 120);
        var review = SceneKit.LocalizedButton("ReviewBtn", ui, "Review", scene.OnReviewBtn);
        SceneKit.Place(review, 0, -420, 300, 120);
        var language = SceneKit.LocalizedButton("LanguageBtn", ui, "Language", scene.OnLanguageBtn);
        SceneKit.Place(language, 330, -420, 300, 120);
        var languageName = SceneKit.Localized("LanguageNameText", ui, "language/name", 36);
        SceneKit.Place(languageName, 330, -520, 300, 60);
        var share = SceneKit.LocalizedButton("ShareBtn", ui, "Share", scene.OnShareBtn);
        SceneKit.Place(share, -330, -580, 300, 120);
        // The review page is an open-market thing; the enabler keeps the button where it applies.
        var enabler = SceneKit.UiObj("ReviewBtnEnabler", ui).AddComponent<ConditionalEnabler>();
        // The enabler lives on its own object rather than on the Review button. Deactivating the
        // button's object therefore does not also deactivate the component that points at it.
        enabler.openMarketOnly = true;
        enabler.targetObject = review.gameObject;

        // The toggle starts on, with no label and no handler. The stretched "off" image is its
        // child, and both toggle components share the Toggle's object.
        var sound = SceneKit.Toggle("SoundToggle", ui, null, true, null);
        SceneKit.Place(sound, 420, 850, 140, 140);
        var off = SceneKit.Image("off", sound.transform, "textures/sound_off");
        SceneKit.Stretch(off);
        sound.gameObject.AddComponent<ToggleControl>();
        sound.gameObject.AddComponent<AudioToggleBtn>();

        // "0.0" is only the initial text; CurrentVersionText is added to the same object.
        var version = SceneKit.Text("VersionText", ui, "0.0", 32);
        SceneKit.Place(version, 380, -900, 300, 60);
        version.gameObject.AddComponent<CurrentVersionText>();

        // The characters are world-space objects outside the canvas. The bonus popup is built last
        // under ui, which makes it the canvas's last child, so it draws over the whole menu.
        BuildCharacters();
        BuildDailyBonus(ui);
    }

    // A row of menu characters (world space) that hop at random, each with a sprite and a shadow.
    static void BuildCharacters() {
        var root = SceneKit.Obj("Characters");
        root.transform.position = new Vector3(0, -6.5f, 0);
        root.AddComponent<CharactersRandomJump>();
        for (int i = 0; i < 4; ++i) {
            var ch = SceneKit.Obj("Character" + i, root.transform);
            // With x = -3 + 2i for i = 0..3, the four characters stand at x -3, -1, 1 and 3, a row
            // centred on the root at x 0.
            ch.transform.localPosition = new Vector3(-3f + i * 2f, 0, 0);
            var sprite = SceneKit.Obj("Sprite", ch.transform);
            var spriteRenderer = sprite.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = Resources.Load<Sprite>("textures/char" + i);
            var shadow = SceneKit.Obj("Shadow", ch.transform);
            shadow.transform.localPosition = new Vector3(0, -0.5f, 0);
            var shadowRenderer = shadow.AddComponent<SpriteRenderer>();
            shadowRenderer.sprite = Resources.Load<Sprite>("textures/shadow");
            // ShadowControl and CharControl both reference the same shadow renderer.
            shadow.AddComponent<ShadowControl>().shadowRenderer = shadowRenderer;
            var cc = ch.AddComponent<CharControl>();
            cc.spriteRenderer = spriteRenderer;
            cc.shadowRenderer = shadowRenderer;
            cc.rotationCenter = sprite.transform;
            // stage takes the values 1 to 4 here, one per character.
            cc.stage = i + 1;
        }
    }

    // The daily connect bonus popup (dim background, panel with day, rewards and button) and its toast.
    static void BuildDailyBonus(Transform ui) {
        // The manager sits on the popup root, which is stretched over the canvas. Its children are
        // added in draw order: dim background, then panel, then toast on top.
        var bonus = SceneKit.UiObj("DailyBonus", ui).AddComponent<BonusManager_cho>();
        SceneKit.Stretch(bonus);

        var bg = SceneKit.Image("BonusBackGround", bonus.transform);
        SceneKit.Stretch(bg);
        // Black at 0.6 alpha dims the menu behind the panel.
        bg.color = new Color(0, 0, 0, 0.6f);

        var panel = SceneKit.Image("BonusPanel", bonus.transform);
        SceneKit.Place(panel, 0, 0, 900, 900);
        var title = SceneKit.Localized("BonusTitle", panel.transform, "Daily Bonus", 60);
        SceneKit.Place(title, 0, 330, 800, 100);
        var msg = SceneKit.Text("BonusDayText", panel.transform, string.Empty, 72);
        SceneKit.Place(msg, 0, 180, 800, 120);
        // The basic reward text is fixed at "+2" when built, while the extra reward text starts
        // empty.
        var basic = SceneKit.Text("BonusBasicReward", panel.transform, "+2", 56);
        SceneKit.Place(basic, -150, 0, 300, 100);
        var ext = SceneKit.Text("BonusExtraReward", panel.transform, string.Empty, 56);
        SceneKit.Place(ext, 150, 0, 300, 100);
        // The reward button calls bonus.PressReward directly, so the manager has to exist before
        // the button is made.
        var reward = SceneKit.LocalizedButton("BonusRewardBtn", panel.transform, "Reward", bonus.PressReward);
        SceneKit.Place(reward, 0, -300, 480, 140);

        var toast = SceneKit.Image("BonusToast", bonus.transform);
        SceneKit.Place(toast, 0, -500, 800, 240);
        var toastMsg = SceneKit.Localized("BonusToastText", toast.transform, "Daily Bonus", 48);
        SceneKit.Place(toastMsg, 0, 50, 760, 80);
        var basicToast = SceneKit.Text("BonusToastBasicReward", toast.transform, "+2", 48);
        SceneKit.Place(basicToast, -120, -50, 240, 80);
        var extToast = SceneKit.Text("BonusToastExtraReward", toast.transform, string.Empty, 48);
        SceneKit.Place(extToast, 120, -50, 240, 80);
        // Only the toast is deactivated here. The background and panel stay active and are handed
        // to the manager as BackGround and Panel.
        toast.gameObject.SetActive(false);

        bonus.BackGround = bg.gameObject;
        bonus.Panel = panel.gameObject;
        bonus.txtMessage = msg;
        bonus.txtBasicRwd = basic;
        bonus.txtExtRwd = ext;
        bonus.goDailyBonusPop_Toast = toast.gameObject;
        bonus.txtBasicRwd_Toast = basicToast;
        bonus.txtExtRwd_Toast = extToast;
    }

    // Debug: the log list (a row template holding a Text) with Clear and Back buttons.
    static void BuildDebug() {
        Camera cam;
        var canvas = SceneKit.Basics(out cam);
        var scene = SceneKit.Obj("DebugScene").AddComponent<DebugScene>();
        scene.mainCanvas = canvas;

        var title = SceneKit.Text("DebugTitle", canvas.transform, "Logs", 60);
        SceneKit.Place(title, 0, 880, 800, 100);
        var list = SceneKit.UiObj("LogList", canvas.transform);
        SceneKit.Place(list.transform, 0, 0, 1040, 1500);
        // The row is a template. It gets a TextControl and is deactivated, then given to
        // ListWithPrefabUI as itemPrefab, so it does not show as a log line itself. At 40 units a
        // row, the 1500-unit list has room for 37 rows.
        var row = SceneKit.Text("LogRow", list.transform, string.Empty, 28);
        SceneKit.Place(row, 0, 0, 1040, 40);
        row.gameObject.AddComponent<TextControl>();
        row.gameObject.SetActive(false);
        var logList = list.AddComponent<ListWithPrefabUI>();
        logList.itemPrefab = row.gameObject;
        scene.logList = logList;

        // Debug and CommonUi use plain SceneKit.Button, where the player-facing scenes use
        // LocalizedButton.
        var clear = SceneKit.Button("ClearLogsBtn", canvas.transform, "Clear", scene.OnClearLogsBtn);
        SceneKit.Place(clear, -250, -850, 400, 120);
        var back = SceneKit.Button("BackBtn", canvas.transform, "Back", scene.OnBackBtn);
        SceneKit.Place(back, 250, -850, 400, 120);
    }

    // CommonUi: buttons that try the shared popups (loading popup, log view) and the share stub.
    static void BuildCommonUi() {
        Camera cam;
        var canvas = SceneKit.Basics(out cam);
        // CommonUiScene is created before the buttons so its four handlers exist to be wired.
        var scene = SceneKit.Obj("CommonUiScene").AddComponent<CommonUiScene>();
        scene.mainCanvas = canvas;
        var ui = canvas.transform;

        var title = SceneKit.Text("CommonUiTitle", ui, "Common UI", 60);
        SceneKit.Place(title, 0, 800, 800, 100);
        // The four buttons sit at y 400, 230, 60 and -110. That is 170 apart, and with a height of
        // 130 this leaves 40 units between them.
        var show = SceneKit.Button("ShowLoadingPopupBtn", ui, "Show loading popup", scene.OnShowLoadingPopup);
        SceneKit.Place(show, 0, 400, 700, 130);
        var hide = SceneKit.Button("HideLoadingPopupBtn", ui, "Hide loading popup", scene.OnHideLoadingPopup);
        SceneKit.Place(hide, 0, 230, 700, 130);
        var share = SceneKit.Button("ShareScreenshotBtn", ui, "Share screenshot", scene.OnShareScreenshotBtn);
        SceneKit.Place(share, 0, 60, 700, 130);
        var logs = SceneKit.Button("LogsBtn", ui, "Logs", scene.OnLogsBtn);
        SceneKit.Place(logs, 0, -110, 700, 130);
    }
}
