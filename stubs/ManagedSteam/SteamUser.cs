// Stand-in for the ManagedSteam wrapper of the Steam client: the local user.
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class SteamUser
	{
		SteamID mID;

		internal SteamUser(SteamID id)
		{
			mID = id;
		}

		public bool IsLoggedOn()
		{
			return true;
		}

		public SteamID GetSteamID()
		{
			return mID;
		}
	}
}
