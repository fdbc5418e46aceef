// Stand-in for the ManagedSteam wrapper of the Steam client: the apps part (the ownership check).
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class SteamApps
	{
		bool mbSubscribed;

		/// <summary>Whether the user owns the app: false unless a test said otherwise.</summary>
		public bool IsSubscribedApp(AppID appID)
		{
			return mbSubscribed;
		}

		/// <summary>Test hook: only a test may make the ownership check pass.</summary>
		public void SetSubscribedForTest(bool subscribed)
		{
			mbSubscribed = subscribed;
		}
	}
}
