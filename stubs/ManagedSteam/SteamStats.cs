// Stand-in for the ManagedSteam wrapper of the Steam client: the user stats and achievements, kept
// in memory for the life of the Steam session.
using System.Collections.Generic;
using static ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class SteamStats : IStats
	{
		Steam mpSteam;
		bool mbReceived;
		Dictionary<string, int> mStats = new Dictionary<string, int>();
		HashSet<string> mAchievements = new HashSet<string>();

		public event CallbackEvent<UserStatsReceived> UserStatsReceived;
		public event CallbackEvent<UserStatsStored> UserStatsStored;

		internal SteamStats(Steam steam)
		{
			mpSteam = steam;
		}

		/// <summary>Answers through UserStatsReceived (OK, the app's id) on the next RunCallbacks; from then on stats can be read.</summary>
		public bool RequestCurrentStats()
		{
			mpSteam.Post(() =>
			{
				mbReceived = true;
				if (UserStatsReceived != null)
					UserStatsReceived(new UserStatsReceived(mpSteam.AppID, Result.OK));
			});
			return true;
		}

		/// <summary>False until the stats are received; an unknown stat reads as 0.</summary>
		public bool GetStat(string name, out int value)
		{
			value = 0;
			if (!mbReceived)
				return false;
			mStats.TryGetValue(name, out value);
			return true;
		}

		public bool SetStat(string name, int value)
		{
			if (!mbReceived)
				return false;
			mStats[name] = value;
			return true;
		}

		/// <summary>Answers through UserStatsStored (OK, the app's id) on the next RunCallbacks.</summary>
		public bool StoreStats()
		{
			mpSteam.Post(() =>
			{
				if (UserStatsStored != null)
					UserStatsStored(new UserStatsStored(mpSteam.AppID, Result.OK));
			});
			return true;
		}

		public bool SetAchievement(string name)
		{
			if (!mbReceived)
				return false;
			mAchievements.Add(name);
			return true;
		}

		public bool GetAchievement(string name, out bool achieved)
		{
			achieved = mbReceived && mAchievements.Contains(name);
			return mbReceived;
		}

		public bool ResetAllStats(bool achievementsToo)
		{
			mStats.Clear();
			if (achievementsToo)
				mAchievements.Clear();
			return true;
		}
	}
}
