using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player as a new user would, each run on a fresh data folder, a fresh platform
/// stand-in and the game's static state as at a new start.
/// </summary>
public static class GameRun
{
	public static string DataFolder;

	/// <summary>
	/// Starts the game and runs the commands; owned switches the platform's ownership check on
	/// (a test's own call). keepData runs on the data folder of the previous run.
	/// </summary>
	public static string Play(bool owned, string[] commands, bool keepData = false, int seed = 1)
	{
		if (!keepData || DataFolder == null)
		{
			DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataFolder);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataFolder);
		}
		Fresh();
		Steamworks.Reset();
		if (owned)
		{
			Steamworks.SteamInterface.Apps.SetSubscribedForTest(true);
		}
		UnityEngine.Random.seed = seed;
		return Player.Run(commands);
	}

	/// <summary>
	/// The static state that a new start of the program would have.
	/// </summary>
	public static void Fresh()
	{
		Set(typeof(CGameStart), "mbInitialised", false);
		Set(typeof(CUIManager), "mbSplashShown", false);
		Set(typeof(CSoundManager), "mSFX", null);
		CGameManager.mpGame = null;
		CGameManager.mnLatestSave = -1;
		CGameManager.mnEasyScore = 0;
		CGameManager.mnMediumScore = 0;
		CGameManager.mnHardScore = 0;
		CGameManager.mbLoadGame = false;
	}

	public static void Set(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	public static string[] Lines(string text)
	{
		return text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}
}
