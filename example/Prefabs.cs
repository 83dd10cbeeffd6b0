// Host part (not a stand-in): the prefabs that src/ loads with Resources.Load, built as the Unity
// editor would have saved them. Prefabs only the Play scene needs are in PlayScenes.cs.
using UnityEngine;

static class Prefabs {
    public static void Register() {
        EngineHost.RegisterPrefab("AudioFx", BuildAudioFx);
        EngineHost.RegisterPrefab("mirolix/SystemData", BuildSystemData);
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
}
