using UnityEngine;
using JsonIO;

/// <summary>
/// Shared game resources: the settings data file, the store page, the guide popup prefab and the
/// number font. Each is loaded through Resources on first use.
/// </summary>
public class GameResources {
    const string DataPath = "GameResourcesData";
    const string GuidePopupPath = "GuidePopup";
    const string NumberFontPath = "NumberFont";

    static GameResources instance;
    public static GameResources Instance {
        get {
            return instance ?? (instance = new GameResources());
        }
    }

    GameResourcesData data;
    GameObject guidePopupPrefab;
    Font font;

    public GameResourcesData Data {
        get {
            return data ?? (data = LoadData());
        }
    }

    /// <summary>
    /// The game's page in the store, where players rate it.
    /// </summary>
    public string StoreRateUrl {
        get {
            return "https://play.google.com/store/apps/details?id=" + CurrentBundleVersion.bundleIdentifier;
        }
    }

    /// <summary>
    /// The help popup prefab registered under "GuidePopup"; null until it is registered.
    /// </summary>
    public GameObject guidePopup {
        get {
            if (guidePopupPrefab == null) {
                guidePopupPrefab = Resources.Load<GameObject>(GuidePopupPath);
            }
            return guidePopupPrefab;
        }
    }

    public Font numberFont {
        get {
            if (font == null) {
                font = Resources.Load<Font>(NumberFontPath);
            }
            return font;
        }
    }

    static GameResourcesData LoadData() {
        GameResourcesData d = null;
        TextAsset textAsset = Resources.Load<TextAsset>(DataPath);
        if (textAsset != null) {
            d = JsonReader.ReadFromString<GameResourcesData>(textAsset.text);
        }
        if (d == null) {
            Debug.LogError("GameResources: cannot read " + DataPath);
            d = new GameResourcesData();
        }
        return d;
    }
}
