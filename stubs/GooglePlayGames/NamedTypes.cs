// Stand-in for the Google Play Games plugin types that src/GooglePlayGames and src/Com name but that
// nothing here defines (GooglePlayGames.PlatformConfiguration, GooglePlayGames.BasicApi.ResponseStatus,
// CommonStatusCodes, PlayerStats, GooglePlayGames.BasicApi.Events.IEvent,
// GooglePlayGames.BasicApi.Multiplayer.Invitation, and the Java shims of Com.Google.Android.Gms:
// GoogleApiClient, PendingResult<>, Status, PlayerStats, Stats_LoadPlayerStatsResultObject).
// Empty: nothing calls them, they only let the declarations compile.

namespace GooglePlayGames {
    public abstract class PlatformConfiguration {
    }
}

namespace GooglePlayGames.BasicApi {
    public enum ResponseStatus {
    }

    public enum CommonStatusCodes {
    }

    public class PlayerStats {
    }
}

namespace GooglePlayGames.BasicApi.Events {
    public interface IEvent {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer {
    public class Invitation {
    }
}

namespace Com.Google.Android.Gms.Common.Api {
    public class GoogleApiClient {
    }

    public class PendingResult<R> {
    }

    public class Status {
    }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public interface PlayerStats {
    }

    public class Stats_LoadPlayerStatsResultObject {
    }
}
