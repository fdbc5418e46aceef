// Stand-in for the ManagedSteam wrapper of the Steam client: the friends part (user names).
using System;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class SteamFriends
	{
		Steam mpSteam;

		internal SteamFriends(Steam steam)
		{
			mpSteam = steam;
		}

		/// <summary>The local user is named after the system account; anyone else after their id.</summary>
		public string GetFriendPersonaName(SteamID id)
		{
			if (id == mpSteam.User.GetSteamID())
				return Environment.UserName;
			return "User " + id.ToString();
		}
	}
}
