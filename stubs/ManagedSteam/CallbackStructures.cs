// Stand-in for the ManagedSteam wrapper of the Steam client: the answers that its events carry.
// CallbackStructures is a class, not a namespace, because the game reaches it as
// CallbackStructures.UserStatsStored with only `using ManagedSteam;`.
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public static class CallbackStructures
	{
		/// <summary>Answer to IStats.RequestCurrentStats.</summary>
		public struct UserStatsReceived
		{
			public readonly AppID GameID;
			public readonly Result Result;

			public UserStatsReceived(AppID gameID, Result result) { GameID = gameID; Result = result; }
		}

		/// <summary>Answer to IStats.StoreStats.</summary>
		public struct UserStatsStored
		{
			public readonly AppID GameID;
			public readonly Result Result;

			public UserStatsStored(AppID gameID, Result result) { GameID = gameID; Result = result; }
		}

		/// <summary>
		/// Answer to SteamLeaderboards.UploadScore: whether the user's best score changed and the user's
		/// rank on the board afterwards (1 = best).
		/// </summary>
		public struct LeaderboardScoreUploaded
		{
			public readonly Result Result;
			public readonly SteamLeaderboard Leaderboard;
			public readonly int Score;
			public readonly bool ScoreChanged;
			public readonly int GlobalRankNew;

			public LeaderboardScoreUploaded(Result result, SteamLeaderboard leaderboard, int score, bool scoreChanged, int globalRankNew)
			{
				Result = result;
				Leaderboard = leaderboard;
				Score = score;
				ScoreChanged = scoreChanged;
				GlobalRankNew = globalRankNew;
			}
		}
	}
}
