/*
 * Persists player progress in PlayerPrefs through a singleton component created on first access
 * and kept across scene loads. PlayerPrefString and PlayerPrefInt each wrap one key, reading it on
 * first access and writing only when the value changes; the int variant holds its value in a
 * SecureInt. Creating GameData sets up the config and achievements manager and loads per-mode play
 * counts. OnGameOver bumps the counts, records the result, reports the leaderboard score and
 * achievements, then saves. The daily connect bonus tracks the last connect time and a streak
 * counter directly in PlayerPrefs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class PlayerPrefString {
    readonly string keyName;
	
    bool loaded = false;
    string val = string.Empty;
	
    public PlayerPrefString(string keyName) {
        this.keyName = keyName;
    }
	
    public string Value {
        get {
            if (!loaded) {
                loaded = true;
                val = PlayerPrefs.GetString(keyName, string.Empty);
            }
            return val;
        }

        set {
            var newVal = value;
            if (val != newVal) {
                val = newVal;
                PlayerPrefs.SetString(keyName, val);
            }
        }
    }
}

class PlayerPrefInt {
    readonly string keyName;
	int defaultValue;
    bool loaded = false;
    /// <summary>
    /// Held in a SecureInt from SecureIntMgr; it reads 0 until the key is loaded.
    /// </summary>
    SecureInt val = SecureIntMgr.Instance.CreateSecureInt(0);
	
    public PlayerPrefInt(string keyName, int defaultValue = 0) {
        this.keyName = keyName;
		this.defaultValue = defaultValue;
    }
	
    public int Value {
        get {
            if (!loaded) {
                loaded = true;
                val.Value = PlayerPrefs.GetInt(keyName, this.defaultValue);
            }
            return val.Value;
        }

        set {
            var newVal = value;
            // Reading Value here loads the stored key first, so the comparison is against the
            // saved value and an unchanged value is not rewritten.
            if (Value != newVal) {
                val.Value = newVal;
                PlayerPrefs.SetInt(keyName, val.Value);
            }
        }
    }
}

public struct GameResult {
    public GameMode gameMode;
    public bool Succeeded;
    public int Stage;
    public int StarCount;
    public int MoveCount;

    public int ItemCount(ItemType item) {
        return 0;
    }
    public void AddItemCount(ItemType item) {
    }
}

public class GameData : GameDataBase {
    static GameData instance;

    public static AchievementsMgr Achievements {
        get {
            // Touching Instance creates GameData on first use, and its Init assigns the static
            // achievements field.
            Instance.CheckInit();
            return achievements;
        }
    }
	
    public GameConfig.Config config;
    static AchievementsMgr achievements;

    int[] playCounts = new int[(int)GameMode.ModeCount];
	
    public static GameData Instance {
        get {
            // The instance is static, so every later access reuses the first one.
            return instance ?? CreateInstance();
        }
    }
	
    static GameData CreateInstance() {
        var go = new GameObject();
        go.name = "GameData";
        instance = go.AddComponent<GameData>();
        instance.Init();
        // Kept alive across scene loads, so one instance serves the whole session.
        DontDestroyOnLoad(go);

        return instance;
    }

    void Init() {
        config = new GameConfig.Config();
        new GameConfigLoader(config).StartLoading();

        achievements = new AchievementsMgr();
        achievements.Init();

        // Init runs from CreateInstance right after AddComponent, so play counts are loaded before
        // the instance is returned.
        LoadGameData();
    }

    void Awake() {
    }

    void OnDisable() {
        // Saves whenever the component is disabled, which includes its destruction.
        Save();
    }
	
    protected override void Start() {
    }
	
    public void CheckInit() {
    }

    public void AddPlayCount(GameMode m) {
        // Bumps the overall count and the per-mode slot, then saves at once; the mode's index must
        // be below ModeCount.
        ++playCount;

        int typeId = (int)m;
        ++playCounts[typeId];

        SaveGameData();
    }
	
    public int PlayCountOf(GameMode m) {
        int typeId = (int)m;
        return playCounts[typeId];
    }
	
    #region mColor
    PlayerPrefInt coinCount = new PlayerPrefInt("CoinCount", 0);
    public int CoinCount {
        get {
            return coinCount.Value;
        }

        set {
            // Negative values clamp to 0, so spending more than is owned leaves 0.
            coinCount.Value = Mathf.Max(0, value);
        }
    }
	
    public readonly int GachaPrice = 3000;

    // 뽑기 비용은 코인 = 하드 캐시이다.

    PlayerPrefInt currentCharacter = new PlayerPrefInt("CurChar", 0);
    public int CurrentCharacter {
        get {
            return currentCharacter.Value;
        }

        set {
            currentCharacter.Value = Mathf.Max(0, value);
        }
    }
	
    PlayerPrefString myCharacterList = new PlayerPrefString("MyCharList");
	
    /// <summary>
    /// Ownership is a string of '0' and '1' characters indexed by character number. Example: with
    /// "0101", indices 1 and 3 are owned; index 0 is owned regardless, and any index past the end
    /// is not.
    /// </summary>
    public bool HasCharacter(int index) {
            if (index == 0) {
                return true;
            }

            var l = myCharacterList.Value;
            if (index >= 0 && index < l.Length) {
                return l[index] != '0';
            } 
            return false;
    }
	
    public void SetHasCharacter(int index, bool v) {
            // 최대 1000개
            if (index < 0 || index > 1000) {
                return;
            }
            if (HasCharacter(index) == v) {
                return;
            }
		
            var prev = myCharacterList.Value;
            if (prev.Length <= index) {
                // Pads with '0' so the index exists: a length-2 string set at index 4 gains 3
                // zeros and reaches length 5.
                prev = prev + new string('0', index - prev.Length + 1);
            }
		
            // Replaces only the character at index and keeps the rest.
            var newVal = prev.Substring(0, index) + (v ? '1' : '0') + prev.Substring(index + 1);
            myCharacterList.Value = newVal;
    }

    public int GetNumCharactersOwn() {
        // Only the first five indices are counted, and index 0 always counts as owned.
        int numTotal = 5;
        int numOwn = 0;

        for (int index = 0; index < numTotal; ++index) {
            if (HasCharacter(index)) {
                ++numOwn;
            }
        }

        return numOwn;
    }




    #endregion
	

	



	
    #region -- Save Load
	
    protected override void LoadGameData() {
        base.LoadGameData();

        for (int index = 0; index < (int)GameMode.ModeCount; ++index) {
            GameMode m = (GameMode)index;
            // Keys are "PlayCount" plus the enum member name, so renaming a GameMode member
            // changes its key.
            playCounts[index] = PlayerPrefs.GetInt("PlayCount" + m.ToString(), 0);
        }
    }

    protected override void SaveGameData() {
        for (int index = 0; index < (int)GameMode.ModeCount; ++index) {
            GameMode m = (GameMode)index;
            PlayerPrefs.SetInt("PlayCount" + m.ToString(), playCounts[index]);
        }
        base.SaveGameData();
    }

    public void Save() {
        achievements.SaveData();
        SaveGameData();
    }
	
    #endregion

	
    PlayerPrefInt audioEnabled = new PlayerPrefInt("AudioEnabled", 1);
    public bool AudioEnabled {
        get {
            return audioEnabled.Value != 0;
        }

        set {
            audioEnabled.Value = value ? 1 : 0;
        }
    }
	
    Dictionary<GameMode, PlayerPrefInt> bestScores = new Dictionary<GameMode, PlayerPrefInt>();
    PlayerPrefInt BestScorePref(GameMode gameMode) {
        PlayerPrefInt pref = null;
        // Each mode's wrapper is built once and cached; its key is "BestScore_" plus the mode
        // name.
        bestScores.TryGetValue(gameMode, out pref);
        if (pref == null) {
            pref = new PlayerPrefInt("BestScore_" + gameMode, 0);
            bestScores[gameMode] = pref;
        }
        return pref;
    }
	
    public int BestScore(GameMode gameMode) {
        return BestScorePref(gameMode).Value;
    }
	
    public void OnGameOver(GameResult result) {
        AddPlayCount(result.gameMode);

        // local result
        lastGameResult = new LastGameResult() {
            Result = result,
        };

        // The score reported is the cleared-stage escape count, not a value from result.
        GameCenter.Instance.ReportScore(LevelPlayData.ClearedStageEscapeCount, GameCenterIds.LeaderboardId());

        achievements.OnGameOver(result);

        Save();
    }








    #region Daily connect bonus

    [NonSerialized]
    public LastGameResult lastGameResult;

    //1일 8시 체크
    DateTime tCurTime;
    /// <summary>
    /// Only the hour of this parsed time is used, as the daily cutoff.
    /// </summary>
    DateTime tFlagTime = Convert.ToDateTime("08:00");
	
    public DateTime GetCurTime() {
        return tCurTime = DateTime.Now;
    }

    public DateTime GetLastConnectTime() {
        const string key = "LASTCONNECTTIME";

        // DB 조작 검사
        DateTime minData = new DateTime();
        // A stored time later than now is treated as a tampered value and replaced with now before
        // it is read. A missing key falls back to the default DateTime, i.e. DateTime.MinValue.
        if (Convert.ToDateTime(PlayerPrefs.GetString(key, minData.ToString())) > DateTime.Now) {
            SetLastConnectTime(DateTime.Now);
        }

        DateTime def = new DateTime();
        return Convert.ToDateTime(PlayerPrefs.GetString(key, def.ToString()));
    }

    public void SetLastConnectTime(DateTime v) {
        PlayerPrefs.SetString("LASTCONNECTTIME", v.ToString());
    }

    public int GetDailyCombo() {
        // The streak wraps: a stored value of 7 or more reads back as 0 and is reset.
        if (PlayerPrefs.GetInt("DAILYCOMBO") >= 7) {
            PlayerPrefs.SetInt("DAILYCOMBO", 0);
        }
        return PlayerPrefs.GetInt("DAILYCOMBO", 0);
    }

    public void SetDailyCombo(int v) {
        PlayerPrefs.SetInt("DAILYCOMBO", v);
    }

    public void AddDailyCombo(int v) {
        PlayerPrefs.SetInt("DAILYCOMBO", PlayerPrefs.GetInt("DAILYCOMBO") + v);
    }

    public bool PopConnectBonus() {
        // No bonus until five stages are cleared.
        if (LevelPlayData.ClearedStage < 5) {
            Debug.Log("can't popup bonus : " + LevelPlayData.ClearedStage);
            return false;
        }
        // No stored time yet: the first bonus is given and now is recorded.
        if (GetLastConnectTime() == DateTime.MinValue) {
            SetLastConnectTime(GetCurTime());
            Debug.Log("set lastconnect time with : " + GetCurTime());
            return true;
        } else {
            // On the first of a month the dates are compared.
            if (GetCurTime().Day == 1) {
                // On the first of a month the 8 o'clock cutoff is not applied; a second connect on
                // the same date gets no bonus.
                if (GetLastConnectTime().Date == GetCurTime().Date) {
                    // can't popup
                    return false;
                } else {
                    Debug.Log("get current time. day = " + GetCurTime().AddDays(-1).Day);
                    Debug.Log("last connect time .AddDays(1) = " + GetLastConnectTime().Day);
                    // Example: today is 1 March and the last connect was 28 February, so the
                    // streak grows by one.
                    if (GetCurTime().AddDays(-1).Date == GetLastConnectTime().Date) {
                        // 오늘은 1일이고, 지난 접속일은 어제 혹은 더 이전인 경공
                        AddDailyCombo(1);
                        SetLastConnectTime(GetCurTime());
                        return true;
                    } else if (GetCurTime().AddDays(-1).Date > GetLastConnectTime().Date) {
                        SetDailyCombo(0);
                        SetLastConnectTime(GetCurTime());
                        return true;
                    } else {
                        // can't popup
                        return false;
                    }
                }
            }
            // 오늘이 1일이 아닌 그 이후일 경우
            else {
                // Whole-day counts since DateTime.MinValue, so consecutive days across a month end
                // differ by exactly 1.
                int iCurDay = (GetCurTime().Date - DateTime.MinValue).Days;
                int iLastDay = (GetLastConnectTime().Date - DateTime.MinValue).Days;

                // cond 1 연속 접속
                if (iCurDay == iLastDay + 1) {
                    // A next-day connect counts only from 8 o'clock on; earlier connects fall
                    // through and return false.
                    if (GetCurTime().Hour >= tFlagTime.Hour) {
                        AddDailyCombo(1);
                        SetLastConnectTime(GetCurTime());
                        return true;
                    }
                }
                // cond 2 연속 접속 실패 
                if (iCurDay > iLastDay + 1) {
                    SetDailyCombo(0);
                    SetLastConnectTime(GetCurTime());
                    return true;
                }
                Debug.Log("can't popup");
                return false;
            }
        }
    }
    #endregion
}
