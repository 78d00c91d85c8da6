// Stand-in for Google Play Services' Java binding types (Com.Google.Android.Gms) that the project's own binding interfaces name: types only.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class GoogleApiClient { }

    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
