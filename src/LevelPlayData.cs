/*
 * Keeps level progress and the game item balance in PlayerPrefs. Stages are clamped when read, so
 * the current stage never goes past the one after the last cleared stage. Items come from a stored
 * count that starts at 5, plus one free item whenever that count is empty and the cooldown since
 * the last use has passed. Every use stamps the time, which starts the cooldown.
 */
using UnityEngine;

public class LevelPlayData
{
    static PlayerPrefInt currentStage = new PlayerPrefInt("CurrentStage", 0);
    static PlayerPrefInt clearedStage = new PlayerPrefInt("ClearedStage", 0);

    public static int CurrentStage
    {
        get
        {
            // Example: a stored 9 with 3 stages cleared reads as 4, and a stored 0 reads as 1.
            return Mathf.Clamp(currentStage.Value, 1, ClearedStage + 1);
        }
        set
        {
            currentStage.Value = Mathf.Max(1, value);
        }
    }

    public static int ClearedStage
    {
        get
        {
            return Mathf.Max(0, clearedStage.Value);
        }
        set
        {
            clearedStage.Value = Mathf.Max(0, value);
        }
    }

    public static int ClearedStageEscapeCount
    {
        get
        {
            int n = 0;
            var cleared = ClearedStage;
            // Each stage from 1 through the last cleared one adds its character count.
            for (int i = 1; i <= cleared; i++)
            {
                var stage = GameStages.At(i);
                n += stage.numCharacters;
            }
            return n;
        }
    }

    /// <summary>
    /// 5 * 60, in the same units as TimeManager.Now.
    /// </summary>
    static readonly double GameItemCoolTimeLength = 5 * 60;
    static readonly string GameItemTimeKey = "GameItemTime1";
    static readonly string AdditionalGameItemCountKey = "GameItemCount1";

    private static double GetGameItemTime()
    {
        // The time is kept as text. A missing or unparsable value reads as 0, as if the last use
        // happened at time 0.
        var v = PlayerPrefs.GetString(GameItemTimeKey);
        if (string.IsNullOrEmpty(v))
        {
            return 0;
        }
        if (double.TryParse(v, out var t))
        {
            return t;
        }
        return 0;
    }

    private static void SetGameItemTime(double v)
    {
        PlayerPrefs.SetString(GameItemTimeKey, v.ToString());
    }

    public static float GameItemCoolTime
    {
        get
        {
            // Example: a last use at 1000 gives a limit of 1300. At 1200 this returns 100, and
            // from 1300 on it returns 0.
            double limitTime = GetGameItemTime() + GameItemCoolTimeLength;
            double now = TimeManager.Now;
            if (now < limitTime)
            {
                return (float)(limitTime- now);
            }
            return 0;
        }
    }

    public static bool CanUseGameItem
    {
        get
        {
            return GameItemCount > 0;
        }
    }

    public static bool UseGameItem()
    {
        if (CanUseGameItem)
        {
            // If a stored item exists, one is spent. Otherwise the free item is spent, and
            // stamping the time below starts its cooldown.
            if (AdditionalGameItemCount > 0)
            {
                AdditionalGameItemCount--;
            }
            SetGameItemTime(TimeManager.Now);
            return true;
        }
        return false;
    }

    private static int AdditionalGameItemCount
    {
        get
        {
            // The default of 5 applies until the key is first written.
            return PlayerPrefs.GetInt(AdditionalGameItemCountKey, 5);
        }
        set
        {
            PlayerPrefs.SetInt(AdditionalGameItemCountKey, value);
        }
    }

    public static int GameItemCount
    {
        get
        {
            var n = AdditionalGameItemCount;
            // The free item shows as a count of 1 only when nothing is stored and the cooldown is
            // over.
            if (n <= 0 && GameItemCoolTime <= 0)
            {
                n = 1;
            }
            return n;
        }
    }

    public static void AddGameItemCount(int v)
    {
        AdditionalGameItemCount += v;
    }

    public static void ClearGameItemCount()
    {
        AdditionalGameItemCount = 0;
        // Resetting the time to 0 treats the last use as happening at time 0, so the cooldown is
        // measured from there.
        SetGameItemTime(0);
    }
}
