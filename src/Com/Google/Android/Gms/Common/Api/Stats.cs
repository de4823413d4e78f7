/*
 * Declares C# interfaces for the Google Play Games player-stats API. Stats.loadPlayerStats takes a
 * GoogleApiClient and a bool and returns a PendingResult for the load. Stats_LoadPlayerStatsResult
 * adds getPlayerStats to Result's getStatus. PlayerStats exposes session, purchase, spend and
 * churn figures. ResultCallback<R> accepts only Result types.
 */
using UnityEngine;
using GooglePlayGames.Native;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;


namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();

	}
}


namespace Com.Google.Android.Gms.Common.Api
{
	public interface ResultCallback<R> where R : Result
	{
		void onResult(R arg_Result_1);

	}
}


namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
		float getAverageSessionLength();

		float getChurnProbability();

		int getDaysSinceLastPlayed();

		int getNumberOfPurchases();

		int getNumberOfSessions();

		float getSessionPercentile();

		float getSpendPercentile();

		float getSpendProbability();

		float getHighSpenderProbability();

		float getTotalSpendNext28Days();

	}
}


namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
		PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);

	}
}


namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Result
	{
		PlayerStats getPlayerStats();

	}
}
