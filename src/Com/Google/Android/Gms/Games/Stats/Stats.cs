/*
 * Interfaces for loading player statistics: loadPlayerStats takes an API client and a bool and
 * returns a PendingResult, whose result exposes PlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {

		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);


	}

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result 
	{
		PlayerStats getPlayerStats();
	}

}
