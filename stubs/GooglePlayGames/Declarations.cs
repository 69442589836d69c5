// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms) that the game's sources under
// src/Com declare against: bare declarations, nothing calls them. Result and Stats_LoadPlayerStatsResult are
// declared in src/, so the constraint and base types that name them are left out here.
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient { }

    public class PendingResult<R> { }

    public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject { }
}
