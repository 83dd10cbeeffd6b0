using UnityEngine;

/// <summary>
/// Base of GameData: the total play count and the Play Games sign-in state, kept in PlayerPrefs.
/// </summary>
public class GameDataBase : MonoBehaviour {
    const string PlayCountKey = "TotalPlayCount";
    /// <summary>
    /// -1 (the default) means sign-in was never tried; 0 means the player signed out or sign-in
    /// failed; above 0 counts successful sign-ins.
    /// </summary>
    const string LoginCountKey = "GameCenterLoginCount";

    protected int playCount;
    bool loaded = false;

    /// <summary>
    /// True for a new player and for one whose last sign-in succeeded; false after a sign-out or a
    /// failed sign-in, so the sign-in screen is not forced on a player who declined it.
    /// </summary>
    public bool AutoLoginFlag {
        get {
            int v = PlayerPrefs.GetInt(LoginCountKey, -1);
            return v != 0;
        }
    }

    public int LoginCount {
        get {
            return Mathf.Max(0, PlayerPrefs.GetInt(LoginCountKey, -1));
        }
        set {
            PlayerPrefs.SetInt(LoginCountKey, Mathf.Max(0, value));
        }
    }

    protected virtual void Start() {
        if (!loaded) {
            LoadGameData();
        }
    }

    /// <summary>
    /// Called once Play Games sign-in succeeded; keeps the data saved with the new login count.
    /// </summary>
    public virtual void OnGameCenterConnected() {
        Debug.Log("GameCenter connected, login count: " + LoginCount);
        SaveGameData();
    }

    protected virtual void LoadGameData() {
        loaded = true;
        playCount = PlayerPrefs.GetInt(PlayCountKey, 0);
    }

    protected virtual void SaveGameData() {
        PlayerPrefs.SetInt(PlayCountKey, playCount);
    }
}
