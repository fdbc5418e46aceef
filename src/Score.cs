/*
 * Pairs a leaderboard name with a score value, and looks up the player's Steam persona name from
 * steamID, which the constructor doesn't set.
 */
using ManagedSteam.SteamTypes;

public class Score
{
	public string mLeaderboard;
	public int mnValue;
	public SteamID steamID;

	public Score(string leader, int score)
	{
		mLeaderboard = leader;
		mnValue = score;
	}

	public string GetName()
	{
		return Steamworks.SteamInterface.Friends.GetFriendPersonaName(steamID);
	}
}
