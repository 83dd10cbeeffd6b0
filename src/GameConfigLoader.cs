using UnityEngine;
using SimpleJSON;

/// <summary>
/// Fills a GameConfig.Config from the shipped data file; a missing or broken file leaves the
/// config at its defaults.
/// </summary>
public class GameConfigLoader {
    const string DataPath = "GameConfig";

    readonly GameConfig.Config config;

    public GameConfigLoader(GameConfig.Config config) {
        this.config = config;
    }

    public void StartLoading() {
        TextAsset textAsset = Resources.Load<TextAsset>(DataPath);
        if (textAsset == null) {
            Debug.LogError("GameConfigLoader: no " + DataPath);
            return;
        }
        JSONNode json = JSON.Parse(textAsset.text);
        if (json == null) {
            Debug.LogError("GameConfigLoader: cannot parse " + DataPath);
            return;
        }
        JsonIO.JsonReader.LoadObject(json, config, typeof(GameConfig.Config));
    }
}
