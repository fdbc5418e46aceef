// Stand-in for the ManagedSteam wrapper of the Steam client: its value types (ids, result codes,
// leaderboard handles).
namespace ManagedSteam.SteamTypes
{
	/// <summary>The outcome carried by a Steam answer.</summary>
	public enum Result
	{
		/// <summary>
		/// Only these two of Steam's result codes exist in this stub; Steam's own EResult gives
		/// them the same values and has many more.
		/// </summary>
		OK = 1,
		Fail = 2,
	}

	/// <summary>An application id.</summary>
	public struct AppID
	{
		public readonly uint Value;

		public AppID(uint value) { Value = value; }
		public AppID(int value) { Value = (uint)value; }

		public static bool operator ==(AppID a, AppID b) { return a.Value == b.Value; }
		public static bool operator !=(AppID a, AppID b) { return a.Value != b.Value; }
		public override bool Equals(object obj) { return obj is AppID && ((AppID)obj).Value == Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A user's id.</summary>
	public struct SteamID
	{
		public readonly ulong Value;

		public SteamID(ulong value) { Value = value; }

		public static bool operator ==(SteamID a, SteamID b) { return a.Value == b.Value; }
		public static bool operator !=(SteamID a, SteamID b) { return a.Value != b.Value; }
		public override bool Equals(object obj) { return obj is SteamID && ((SteamID)obj).Value == Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A handle to a leaderboard found with SteamLeaderboards.FindOrCreateLeaderboard.</summary>
	public struct SteamLeaderboard
	{
		public readonly ulong Value;

		public SteamLeaderboard(ulong value) { Value = value; }

		public static bool operator ==(SteamLeaderboard a, SteamLeaderboard b) { return a.Value == b.Value; }
		public static bool operator !=(SteamLeaderboard a, SteamLeaderboard b) { return a.Value != b.Value; }
		public override bool Equals(object obj) { return obj is SteamLeaderboard && ((SteamLeaderboard)obj).Value == Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}
}
