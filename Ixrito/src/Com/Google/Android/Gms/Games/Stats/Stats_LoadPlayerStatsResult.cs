/*
 * A Result that also carries PlayerStats, read through getPlayerStats alongside getStatus.
 */
namespace Com.Google.Android.Gms.Games.Stats {
public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
    Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
}
}
