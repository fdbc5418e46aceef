/*
 * Tests the game's managers directly, without playing through screens: card data and texts from
 * CStatsManager and CLocalisationManager, dice and chance strings from CGameManager, slot and meta
 * saves from CSaveManager, and score boards through the Steamworks session. StartGame readies a
 * fresh temporary data folder and the managers in the order the game's start script uses, and
 * returns that folder so tests can look at the files written. Roll and the chance test reset
 * UnityEngine.Random.seed to 7 before rolling, so every run of a test sees the same sequence. The
 * last region covers three separate paths: a hard score, a load with destroyed equipment, and
 * message box text.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Xunit;
using UnityEngine;

/// <summary>
/// The game's managers as its start script sets them up: data, texts, dice, saves, scores.
/// </summary>
public class ManagerTests
{
	#region Setup

	// What CGameStart does at a new start, on a fresh data folder and platform session, without
	// sound and settings; the screen registry is emptied.
	static string StartGame()
	{
		// A new folder for each call, so saves from one test never reach another.
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		// The game reads its data folder from GAME_DATA_DIR; slot files then appear under it, as
		// cloud/saveN.dat.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
		GameRun.Fresh();
		Engine.Reset();
		Steamworks.Reset();

		CLocalisationManager.Initialise();
		CLocalisationManager.ActiveLanguage = "English";
		CStatsManager.Initialise();
		CSaveManager.Initialise();
		CGameManager.Initialise();
		CSceneManager.Initialise();
		CUIManager.Initialise(EScene.S_Game);

		// CScoresSteam on this object is what CScoresSteam.instance gives later in
		// HardScore_ReachesTheHardBoard.
		GameObject pSteam = new GameObject("SteamManager");
		pSteam.AddComponent<CScoresSteam>();
		pSteam.AddComponent<CWStats>();
		return folder;
	}

	static List<int> Roll(string dice, int times)
	{
		// The same seed on every call makes each test's rolls repeatable.
		UnityEngine.Random.seed = 7;
		List<int> rolls = new List<int>();
		for (int i = 0; i < times; i++)
		{
			rolls.Add(CGameManager.GetValue(dice));
		}
		return rolls;
	}

	#endregion

	#region Data and texts

	[Fact]
	public void StatsManager_LoadsTheShippedData()
	{
		CStatsManager.Initialise();

		CardData data = CStatsManager.Data;
		// AllHouseCards holds one card for each appearance, so its size equals the summed
		// NumberAppearing of enemies, others and traps.
		int appearing = data.Enemies.Sum(c => c.NumberAppearing) + data.Others.Sum(c => c.NumberAppearing) + data.Traps.Sum(c => c.NumberAppearing);
		List<StatsCardBase> cards = CStatsManager.AllHouseCards;
		Assert.True(cards.Count > 53);
		Assert.Equal(appearing, cards.Count);
		Assert.Single(cards, c => c.Identifier == "Darkness01");

		// The MediKit is in the full equipment list but not in GetEquipment, the list the purchase
		// screen walks through.
		Assert.DoesNotContain(CStatsManager.GetEquipment, e => e.Name == "Item_MediKit_Name");
		Assert.Contains(CStatsManager.GetAllEquipment, e => e.Name == "Item_MediKit_Name");
		Assert.NotNull(CStatsManager.GetEquipmentByName("Item_Chainsaw_Name"));
		Assert.NotNull(CStatsManager.GetEquipmentTypeFromCode("G"));

		Assert.True(CStatsManager.Stats.TimeMultiplier > 0);
		Assert.True(CStatsManager.Stats.WoundMultiplier > 0);
		Assert.True(CStatsManager.Stats.VenomMultiplier > 0);
	}

	[Theory]
	[InlineData("Difficulty_Easy", CLocalisationManager.ETextType.EAllText, "Easy")]
	[InlineData("No_Such_Tag", CLocalisationManager.ETextType.EAllText, "Cannot find Localication Text from Tag: No_Such_Tag")]
	[InlineData("Difficulty_Easy", CLocalisationManager.ETextType.ETutorialText, "Cannot find Localication Text from Tag: Difficulty_Easy")]
	public void Localisation_GivesTheEnglishTextOrTheNotFoundMessage(string tag, CLocalisationManager.ETextType eType, string expected)
	{
		CLocalisationManager.Initialise();
		CLocalisationManager.ActiveLanguage = "English";

		Assert.Equal(expected, CLocalisationManager.GetText(tag, eType));
	}

	#endregion

	#region Dice

	[Theory]
	[InlineData("", 0, 0)]
	[InlineData("7", 7, 7)]
	[InlineData("1d6+18", 19, 24)]
	[InlineData("2x1d6", 1, 6)]
	[InlineData("2x3d6", 3, 18)]
	[InlineData("0x1d6+5", 5, 5)]
	public void GetValue_StaysInItsRangeAndReachesTheTop(string dice, int min, int max)
	{
		// 2000 rolls are enough for the top value to appear: a chance of 1 in 6 per roll for
		// 1d6+18.
		List<int> rolls = Roll(dice, 2000);

		Assert.All(rolls, r => Assert.InRange(r, min, max));
		Assert.Contains(max, rolls);
	}

	[Fact]
	public void GetValue_KeepsTheBestOfTheRolls()
	{
		// a single die shows 1 a sixth of the time, the best of two only 1 in 36
		List<int> rolls = Roll("2x1d6", 3600);

		// About 100 ones are expected in 3600 rolls of the best of two (3600 / 36), against 600
		// for a single die, so a limit of 300 tells the two apart.
		Assert.InRange(rolls.Count(r => r == 1), 1, 300);
	}

	[Theory]
	[InlineData("", true)]
	[InlineData("1d6:7", false)]
	[InlineData("1d6:1", true)]
	[InlineData("2d6+1:14", false)]
	[InlineData("2d6+1:3", true)]
	public void TestChance_PassesOnlyWhenTheRollCanReachTheTarget(string chance, bool expected)
	{
		UnityEngine.Random.seed = 7;
		for (int i = 0; i < 500; i++)
		{
			Assert.Equal(expected, CGameManager.TestChance(chance));
		}
	}

	[Fact]
	public void BadDiceStrings_Throw()
	{
		// The exception types are part of the contract: a dice string missing its count, and a
		// chance missing its ':' target.
		Assert.Throws<FormatException>(() => CGameManager.GetValue("d6"));
		Assert.Throws<IndexOutOfRangeException>(() => CGameManager.TestChance("1d6"));
	}

	#endregion

	#region Saves

	[Fact]
	public void SaveSlot_IsReadBackFromTheCloudFile()
	{
		string folder = StartGame();

		CSaveManager.SetInt("Wounds", 3);
		CSaveManager.SetString("CurrentCard", "Zombie01");
		// SaveSlot(2) writes cloud/save2.dat under the data folder, and the saved string does not
		// appear in it as plain text.
		CSaveManager.SaveSlot(2);

		string file = Path.Combine(folder, "cloud", "save2.dat");
		Assert.True(File.Exists(file));
		Assert.DoesNotContain("Zombie01", File.ReadAllText(file));

		// DeleteAll empties the values in memory, so what follows can only come from the file.
		CSaveManager.DeleteAll();
		Assert.True(CSaveManager.LoadSlot(2));
		Assert.Equal(3, CSaveManager.GetInt("Wounds"));
		Assert.Equal("Zombie01", CSaveManager.GetString("CurrentCard"));
		Assert.False(CSaveManager.LoadSlot(1));

		// a float is read back whole where the decimal separator is a comma
		System.Globalization.CultureInfo pCulture = System.Globalization.CultureInfo.CurrentCulture;
		// In de-DE a comma is the decimal separator; 0.5 must come back as 0.5 and not as 5 or 0.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			CSaveManager.SetFloat("Volume", 0.5f);
			CSaveManager.SaveSlot(2);
			CSaveManager.DeleteAll();
			CSaveManager.LoadSlot(2);
			Assert.Equal(0.5f, CSaveManager.GetFloat("Volume"));
			// The int set before this is still there, because the slot was written again with
			// every value.
			Assert.Equal(3, CSaveManager.GetInt("Wounds"));
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = pCulture;
		}
	}

	[Theory]
	[InlineData(2, 2, true, true)]
	[InlineData(1, 2, true, false)]
	[InlineData(2, 0, false, false)]
	public void CheckSaves_OffersContinueOnlyForTheLatestSave(int latestSave, int savedSlot, bool expectSaves, bool expectContinue)
	{
		StartGame();
		if (savedSlot > 0)
		{
			CSaveManager.SetInt("Wounds", 3);
			CSaveManager.SaveSlot(savedSlot);
		}
		CSaveManager.DeleteAll();
		CSaveManager.SetInt("LatestSave", latestSave);
		// After DeleteAll, only LatestSave is written, to the meta file.
		CSaveManager.SaveMeta();

		// Both flags start opposite to the expected result, so a call that left them unchanged
		// would fail.
		bool bSaves = !expectSaves;
		bool bContinue = !expectContinue;
		CSaveManager.CheckSaves(ref bSaves, ref bContinue);

		Assert.Equal(expectSaves, bSaves);
		Assert.Equal(expectContinue, bContinue);
	}

	#endregion

	#region Three slips

	[Fact]
	public void HardScore_ReachesTheHardBoard()
	{
		StartGame();
		// the end screen that shows the board's answer
		Transform pCamera = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera");
		// FindChild makes "2D Camera" if the scene lacks it, so the end screen has a parent.
		GameObject pEnd = new GameObject("EndGame");
		pEnd.SetActive(false);
		pEnd.transform.parent = pCamera;
		CEndScreen pEndScreen = pEnd.AddComponent<CEndScreen>();
		// Initialised again so the manager registers the EndGame screen added after StartGame.
		CUIManager.Initialise(EScene.S_Game);
		CScoresSteam.instance.Initialise();

		// GD_Classic is the difficulty the Hard button creates.
		CLeaderManager.AddScore(EGameDifficulty.GD_Classic.ToString(), 1500);
		// RunCallbacks delivers the board's reply, which fills the end screen's score text.
		Steamworks.RunCallbacks();

		string expected = CLocalisationManager.GetText("EndGame_ScoreNewRank").Replace("%attemptScore", "1500").Replace("%attemptRank", "1");
		Assert.Equal(expected, pEndScreen.mpPlayerScore.text);
	}

	[Fact]
	public void LoadGame_WithDestroyedEquipment_KeepsEveryHouseCard()
	{
		StartGame();
		// A minimal save: no equipment, Zombie01 in play and one destroyed item, the CATS.
		CSaveManager.SetInt("EquipNumber", 0);
		CSaveManager.SetString("CurrentCard", "Zombie01");
		CSaveManager.SetInt("DestroyedNum", 1);
		CSaveManager.SetString("Destroy_0", "Item_CATS_Name");
		CSaveManager.SaveSlot(1);

		CGameManager.LoadGame(1);

		int decks = CGameManager.mHouseDeck1.Count + CGameManager.mHouseDeck2.Count + CGameManager.mHouseDeckDiscard1.Count + CGameManager.mHouseDeckDiscard2.Count;
		// All four decks together must hold every house card after the load.
		Assert.Equal(CStatsManager.AllHouseCards.Count, decks);
	}

	[Fact]
	public void MessageBox_SetText_FillsTheGeneralAndModifierLabels()
	{
		Engine.Reset();
		GameObject pBox = new GameObject("MessageBox");
		CMessageBoxOverlay pOverlay = pBox.AddComponent<CMessageBoxOverlay>();
		pOverlay.Initialise();

		pOverlay.SetText("general", "mod");

		// FindChild makes any missing part of this path, so the labels are read from the objects
		// Initialise and SetText used.
		Transform pCenter = pBox.transform.FindChild("GUILayer/Anchor - Center");
		Assert.Equal("general", pCenter.FindChild("Text_General").GetComponent<UILabel>().text);
		Assert.Equal("mod", pCenter.FindChild("Text_Modifier").GetComponent<UILabel>().text);
	}

	#endregion
}
