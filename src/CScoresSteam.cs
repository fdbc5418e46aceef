using UnityEngine;
using System.Collections.Generic;
using ManagedSteam;
using ManagedSteam.SteamTypes;

/// <summary>
/// Sends the end-of-game scores to the Steam leaderboards and shows the answer on the end screen.
/// It sits on the persistent Steam object beside CWStats.
/// </summary>
public class CScoresSteam : MonoBehaviour
{
	public static CScoresSteam instance;

	#region Leaderboards
	// The boards that CLeaderManager sends to, found on first use.
	Dictionary<string, SteamLeaderboard> mpBoards;
	SteamLeaderboards mpLeaderboards;
	#endregion

	void Awake()
	{
		instance = this;
	}

	// the platform's answers are delivered once a frame
	void Update()
	{
		Steamworks.RunCallbacks();
	}

	/// <summary>
	/// Called by CWStats once the stats have arrived: listens for the boards' answers. Until then
	/// scores are not sent.
	/// </summary>
	public void Initialise()
	{
		if (mpLeaderboards != null)
		{
			mpLeaderboards.LeaderboardScoreUploaded -= ScoreUploaded;
		}

		mpLeaderboards = Steamworks.SteamInterface.Leaderboards;
		mpLeaderboards.LeaderboardScoreUploaded += ScoreUploaded;

		mpBoards = new Dictionary<string, SteamLeaderboard>();
	}

	/// <summary>
	/// Uploads the local user's score to the named board. The end screen is updated when the board
	/// answers.
	/// </summary>
	public void AddScore(string board, int score)
	{
		if (mpBoards == null)
		{
			Debug.LogWarning("Leaderboards not ready, score not sent: " + board);
			return;
		}

		SteamLeaderboard handle;
		if (!mpBoards.TryGetValue(board, out handle))
		{
			handle = mpLeaderboards.FindOrCreateLeaderboard(board);
			mpBoards[board] = handle;
		}

		mpLeaderboards.UploadScore(handle, score);
	}

	private void ScoreUploaded(ManagedSteam.CallbackStructures.LeaderboardScoreUploaded value)
	{
		if (value.Result != Result.OK)
		{
			Debug.LogWarning("Failed to upload score.");
			return;
		}

		// A new best shows its rank; otherwise the plain score.
		int rank = value.ScoreChanged ? value.GlobalRankNew : 0;
		Debug.Log("Score uploaded: " + value.Score + " rank " + rank);
		CUIManager.GetScreen("EndGame").GetComponent<CEndScreen>().SetScore(value.Score, rank);
	}
}
