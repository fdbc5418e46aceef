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
		Start(owned, keepData, seed);
		return Do(commands);
	}

	static StringWriter mOutput;

	public static void Start(bool owned, bool keepData = false, int seed = 1)
	{
		if (!keepData || DataFolder == null)
		{
			if (DataFolder != null && Directory.Exists(DataFolder))
			{
				Directory.Delete(DataFolder, true);
			}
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
		mOutput = new StringWriter();
		Player.Start(mOutput);
	}

	/// <summary>
	/// Runs more commands in the started game and gives back what they printed.
	/// </summary>
	public static string Do(params string[] commands)
	{
		int nFrom = mOutput.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			Player.Execute(command);
		}
		return mOutput.ToString().Substring(nFrom);
	}

	/// <summary>
	/// The active object of that name.
	/// </summary>
	public static UnityEngine.GameObject Find(string name)
	{
		foreach (UnityEngine.GameObject go in UnityEngine.Engine.Objects)
		{
			if (go.name == name && go.activeInHierarchy)
			{
				return go;
			}
		}
		return null;
	}

	public static string Label(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// From the start to the first card of a new run on that difficulty: the owned game's splash
	/// skipped, the character rolled, no equipment bought, tutorials off.
	/// </summary>
	public static string NewRun(string difficulty, int seed = 1, params string[] topCards)
	{
		Start(true, false, seed);
		return BeginRun(difficulty, topCards);
	}

	/// <summary>
	/// As NewRun, in a game already started.
	/// </summary>
	public static string BeginRun(string difficulty, params string[] topCards)
	{
		string output = Do("wait 1.5", "key", "click Button_NewGame", "click Button_" + difficulty, "wait 1", "click Button_SkipComic", "wait 1");
		for (int i = 0; i < 7; i++)
		{
			output += Do("click AT_StatRoll", "wait 1.5", i < 6 ? "click AT_RollEnd" : "click AT_StatEquipment");
		}
		CGameManager.mbReplayTutorial = false;
		TopCards(topCards);
		return output + Do("click Button_Continue", "wait 1.5", "click AT_InitEnd", "wait 3");
	}

	/// <summary>
	/// Moves a copy of each named house card from the decks to the top of the deck in play, in
	/// that order.
	/// </summary>
	public static void TopCards(params string[] identifiers)
	{
		CGame pGame = CGameManager.mpGame;
		for (int i = identifiers.Length - 1; i >= 0; i--)
		{
			StatsCardBase pCard = CStatsManager.AllHouseCards.Find(c => c.Identifier == identifiers[i]);
			int nIndex = pGame.mlCurrentDeck.LastIndexOf(pCard);
			if (nIndex >= identifiers.Length)
			{
				pGame.mlCurrentDeck.RemoveAt(nIndex);
			}
			else
			{
				pGame.mlOtherDeck.Remove(pCard);
			}
			pGame.mlCurrentDeck.Insert(0, pCard);
		}
	}

	/// <summary>
	/// Gives the run a piece of equipment as the equipment screen does.
	/// </summary>
	public static WeaponInfo Give(string name)
	{
		StatsEquipmentBase pEquipment = CStatsManager.GetEquipmentByName(name);
		WeaponInfo pInfo = new WeaponInfo(pEquipment);
		if (pEquipment is StatsWeapon)
		{
			pInfo.mnClips = ((StatsWeapon)pEquipment).Clips;
		}
		CGameManager.AddEquipment(new System.Collections.Generic.List<WeaponInfo> { pInfo });
		return pInfo;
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
