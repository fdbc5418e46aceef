// Stand-in for the ManagedSteam wrapper of the Steam client: the user stats and achievements interface.
using static ManagedSteam.CallbackStructures;

namespace ManagedSteam
{
	/// <summary>The user's stats and achievements.</summary>
	public interface IStats
	{
		event CallbackEvent<UserStatsReceived> UserStatsReceived;
		event CallbackEvent<UserStatsStored> UserStatsStored;

		bool RequestCurrentStats();
		bool GetStat(string name, out int value);
		bool SetStat(string name, int value);
		bool StoreStats();
		bool SetAchievement(string name);
		bool GetAchievement(string name, out bool achieved);
		bool ResetAllStats(bool achievementsToo);
	}
}
