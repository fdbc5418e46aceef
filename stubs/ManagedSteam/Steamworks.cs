// Stand-in for the ManagedSteam wrapper of the Steam client: its entry point, the global class
// Steamworks, whose SteamInterface is always there.
using ManagedSteam;
using ManagedSteam.SteamTypes;

public static class Steamworks
{
	/// <summary>The app id of the game.</summary>
	public const uint GameAppID = 1000;

	/// <summary>The local user's id.</summary>
	public const ulong LocalUserID = 1;

	static Steam sInterface = NewInterface();

	/// <summary>The Steam session; never null.</summary>
	public static Steam SteamInterface
	{
		get { return sInterface; }
	}

	/// <summary>
	/// Delivers the answers (stats received/stored, score uploaded) queued since the last call. The
	/// game's start script calls it once a frame. Returns how many were delivered.
	/// </summary>
	public static int RunCallbacks()
	{
		return sInterface.RunCallbacks();
	}

	/// <summary>Test hook: a fresh session (not owned, no stats, no boards, no pending answers). Cloud files stay.</summary>
	public static void Reset()
	{
		sInterface = NewInterface();
	}

	static Steam NewInterface()
	{
		return new Steam(new AppID(GameAppID), new SteamID(LocalUserID));
	}
}
