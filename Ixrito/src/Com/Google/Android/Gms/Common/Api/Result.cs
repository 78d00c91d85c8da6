/*
 * Exposes the Status of an API call through getStatus; ResultCallback and
 * Stats_LoadPlayerStatsResult build on it.
 */
namespace Com.Google.Android.Gms.Common.Api {
public interface Result {
    Com.Google.Android.Gms.Common.Api.Status getStatus();
}
}
