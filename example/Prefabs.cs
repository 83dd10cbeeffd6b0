// Host part (not a stand-in): the prefabs that src/ loads with Resources.Load, built as the Unity
// editor would have saved them. Prefabs only the Play scene needs are in PlayScenes.cs.
using UnityEngine;
using UnityEngine.UI;

static class Prefabs {
    public static void Register() {
        EngineHost.RegisterPrefab("AudioFx", BuildAudioFx);
        EngineHost.RegisterPrefab("mirolix/SystemData", BuildSystemData);
        EngineHost.RegisterPrefab("GuidePopup", BuildGuidePopup);
    }

    // "AudioFx": AudioSource for the effects and AudioFx with its clips; child "BgmControl" holds the
    // music's own AudioSource and the PfBgmControl that AudioFx.bgmControl points to.
    static GameObject BuildAudioFx() {
        var root = new GameObject("AudioFx");
        var fxSource = root.AddComponent<AudioSource>();
        fxSource.playOnAwake = false;
        fxSource.volume = 1f;
        var fx = root.AddComponent<AudioFx>();
        fx.attackClip = Resources.Load<AudioClip>("sound/attack");
        fx.monsterAttackClip = Resources.Load<AudioClip>("sound/monster_attack");
        fx.gameOverClip = Resources.Load<AudioClip>("sound/game_over");
        fx.moveClip = Resources.Load<AudioClip>("sound/move");
        fx.moveFailedClip = Resources.Load<AudioClip>("sound/move_failed");
        fx.clickClip = Resources.Load<AudioClip>("sound/click");
        fx.getRadioClip = Resources.Load<AudioClip>("sound/get_radio");
        fx.countDownClip = Resources.Load<AudioClip>("sound/count_down");
        fx.selectionChangedClip = Resources.Load<AudioClip>("sound/selection_changed");

        var bgm = SceneKit.Obj("BgmControl", root.transform);
        var bgmSource = bgm.AddComponent<AudioSource>();
        bgmSource.playOnAwake = false;
        bgmSource.loop = true;
        bgmSource.volume = 0.8f;
        fx.bgmControl = bgm.AddComponent<PfBgmControl>();
        return root;
    }

    // "mirolix/SystemData": MirolixSystem with no translations URL and the default UI font.
    static GameObject BuildSystemData() {
        var root = new GameObject("SystemData");
        var sys = root.AddComponent<MirolixSystem>();
        sys.translationsUrl = string.Empty;
        sys.DefaultFont = Resources.Load<Font>("fonts/DefaultFont");
        return root;
    }

    // "GuidePopup": the help page that PopupMessage shows from the main menu: a dimmed full-screen
    // root with PopupMessage, a panel with the title, the guide text and the CloseBtn.
    static GameObject BuildGuidePopup() {
        var root = SceneKit.Image("GuidePopup", null);
        SceneKit.Stretch(root);
        root.color = new Color(0, 0, 0, 0.5f);
        root.gameObject.AddComponent<PopupMessage>();
        var panel = SceneKit.Image("Panel", root.transform);
        SceneKit.Place(panel, 0, 0, 960, 1400);
        var title = SceneKit.Text("GuideTitle", panel.transform, "How to Play", 64);
        SceneKit.Place(title, 0, 580, 900, 120);
        title.color = Color.black;
        title.gameObject.AddComponent<LocalizedText>().localizedKey = "How to Play";
        var body = SceneKit.Text("GuideText", panel.transform, "GuidePopup", 44);
        SceneKit.Place(body, 0, 40, 860, 900);
        body.color = Color.black;
        body.gameObject.AddComponent<LocalizedText>().localizedKey = "GuidePopup";
        var close = SceneKit.Button("CloseBtn", panel.transform, "Close", null);
        SceneKit.Place(close, 0, -580, 400, 130);
        SceneKit.LabelOf(close).gameObject.AddComponent<LocalizedText>().localizedKey = "Close";
        return root.gameObject;
    }
}
