using System;

/// <summary>
/// Wall-clock time in seconds (Unix time), so times saved in PlayerPrefs stay comparable across
/// restarts of the app.
/// </summary>
public static class TimeManager {
    static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static double Now {
        get {
            return (DateTime.UtcNow - epoch).TotalSeconds;
        }
    }
}
