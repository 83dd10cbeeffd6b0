using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats {
    /// <summary>
    /// Shim for com.google.android.gms.games.stats.Stats
    /// For use in the Play Games Plugin for Unity3d
    /// </summary>
    public interface Stats {
        /// <summary>
        /// The boolean is passed straight through to the Java method. The call returns the concrete
        /// result object, not the interface below.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            GoogleApiClient arg_GoogleApiClient_1,
            bool arg_bool_2);
    } // public interface Stats

    /// <summary>
    /// Shim for com.google.android.gms.games.stats.Stats.LoadPlayerStatsResult
    /// For use in the Play Games Plugin for Unity3d
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result {
        /// <summary>
        /// Derives from Result, so it carries a status and can be handed to a ResultCallback.
        /// </summary>
        PlayerStats getPlayerStats();
    } // public interface Stats_LoadPlayerStatsResult
} // namespace Com.Google.Android.Gms.Games.Stats
