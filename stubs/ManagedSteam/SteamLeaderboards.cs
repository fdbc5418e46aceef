// Stand-in for the ManagedSteam wrapper of the Steam client: the leaderboards, kept in memory for
// the life of the Steam session. A board keeps each user's best score.
using System.Collections.Generic;
using static ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class SteamLeaderboards
	{
		Steam mpSteam;
		List<string> mNames = new List<string>();
		List<Dictionary<SteamID, int>> mBoards = new List<Dictionary<SteamID, int>>();

		/// <summary>Answer to UploadScore, delivered on the next RunCallbacks.</summary>
		public event CallbackEvent<LeaderboardScoreUploaded> LeaderboardScoreUploaded;

		internal SteamLeaderboards(Steam steam)
		{
			mpSteam = steam;
		}

		/// <summary>The board of that name, made empty if there is none yet.</summary>
		public SteamLeaderboard FindOrCreateLeaderboard(string name)
		{
			int index = mNames.IndexOf(name);
			if (index < 0)
			{
				mNames.Add(name);
				mBoards.Add(new Dictionary<SteamID, int>());
				index = mNames.Count - 1;
			}
			return new SteamLeaderboard((ulong)index + 1);
		}

		/// <summary>
		/// Uploads the local user's score. The board keeps it if it beats the user's best. The answer
		/// tells whether it did and the user's rank afterwards (1 = best; a tie ranks behind others).
		/// An unknown board answers Result.Fail.
		/// </summary>
		public bool UploadScore(SteamLeaderboard board, int score)
		{
			SteamID user = mpSteam.User.GetSteamID();
			mpSteam.Post(() =>
			{
				LeaderboardScoreUploaded answer;
				Dictionary<SteamID, int> entries = Board(board);
				if (entries == null)
				{
					answer = new LeaderboardScoreUploaded(Result.Fail, board, score, false, 0);
				}
				else
				{
					int best;
					bool changed = !entries.TryGetValue(user, out best) || score > best;
					if (changed)
						entries[user] = score;
					answer = new LeaderboardScoreUploaded(Result.OK, board, score, changed, Rank(entries, user));
				}
				if (LeaderboardScoreUploaded != null)
					LeaderboardScoreUploaded(answer);
			});
			return true;
		}

		Dictionary<SteamID, int> Board(SteamLeaderboard board)
		{
			ulong index = board.Value - 1;
			return board.Value > 0 && index < (ulong)mBoards.Count ? mBoards[(int)index] : null;
		}

		static int Rank(Dictionary<SteamID, int> entries, SteamID user)
		{
			int mine = entries[user];
			int rank = 1;
			foreach (KeyValuePair<SteamID, int> entry in entries)
			{
				if (entry.Key != user && entry.Value >= mine)
					rank++;
			}
			return rank;
		}
	}
}
