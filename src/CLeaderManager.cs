/*
 * Maps a difficulty board ID to a score label and passes the score on to
 * CScoresSteam.instance.AddScore; any ID other than the three listed returns without passing
 * anything on.
 */
using System.Collections.Generic;

public static class CLeaderManager {

	static Dictionary<string, int> _TopTenIDs;

	public static void AddScore(string boardID, int score) {
		string sScoreLabel = string.Empty;
		switch (boardID) {
			case "GD_Easy": 	
				sScoreLabel = "Chainsaw Warrior Score - Easy";
				break;
			case "GD_Medium":
				sScoreLabel = "Chainsaw Warrior Score - Medium";
				break;
			case "GD_Classic": 
				sScoreLabel = "Chainsaw Warrior Score - Hard";
				break;
			default: return;
		}
		CScoresSteam.instance.AddScore(sScoreLabel, score);

	}
}
