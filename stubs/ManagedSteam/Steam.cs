// Stand-in for the ManagedSteam wrapper of the Steam client: the interface object that
// Steamworks.SteamInterface hands out. Its answers are queued and delivered by Steamworks.RunCallbacks.
using System;
using System.Collections.Generic;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	/// <summary>One Steam session: the app, the user and their stats, files and leaderboards.</summary>
	public class Steam
	{
		Queue<Action> mPending = new Queue<Action>();

		public AppID AppID { get; private set; }
		public SteamApps Apps { get; private set; }
		public SteamStats Stats { get; private set; }
		public SteamUser User { get; private set; }
		public SteamFriends Friends { get; private set; }
		public SteamCloud Cloud { get; private set; }
		public SteamLeaderboards Leaderboards { get; private set; }

		internal Steam(AppID appID, SteamID userID)
		{
			AppID = appID;
			Apps = new SteamApps();
			Stats = new SteamStats(this);
			User = new SteamUser(userID);
			Friends = new SteamFriends(this);
			Cloud = new SteamCloud();
			Leaderboards = new SteamLeaderboards(this);
		}

		/// <summary>Queues an answer for the next RunCallbacks.</summary>
		internal void Post(Action answer)
		{
			mPending.Enqueue(answer);
		}

		/// <summary>
		/// Delivers the answers queued before this call, in order. Answers queued while delivering
		/// wait for the next call. Returns how many were delivered.
		/// </summary>
		internal int RunCallbacks()
		{
			int count = mPending.Count;
			int delivered = 0;
			while (delivered < count && mPending.Count > 0)
			{
				Action answer = mPending.Dequeue();
				delivered++;
				answer();
			}
			return delivered;
		}
	}
}
