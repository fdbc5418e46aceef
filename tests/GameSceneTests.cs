/*
 * Plays runs of the game scene through GameRun, whose string steps wait, press a key or click a UI
 * object by name, and then asserts on the state left in CGameManager.mpGame, its PlayerStats, the
 * house decks and the screens. A run begins either from the menu with GameRun.Start followed by
 * steps, or directly through GameRun.NewRun with a difficulty. The last test saves a run, quits,
 * starts again with GameRun.Start(true, true) on the same data folder, and checks that Continue
 * restores what was saved. Engine.Errors being empty at the end shows that nothing logged an error
 * along the way.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's jobs: character creation, buying equipment, tutorials, pause, save and load.
/// </summary>
public class GameSceneTests
{
	// the lowest and highest value of a "[R x]NdS[+E]" roll
	static int[] Range(string dice)
	{
		// The repeat count before 'x' does not move the bounds, so only the last part is kept:
		// "2x3d6+1" leaves "3d6+1", giving 3 + 1 = 4 to 18 + 1 = 19.
		string[] parts = dice.Split('x');
		string roll = parts[parts.Length - 1];
		string[] plus = roll.Split('+');
		string[] nd = plus[0].Split('d');
		int n = int.Parse(nd[0]);
		int extra = plus.Length > 1 ? int.Parse(plus[1]) : 0;
		// Each of the n dice shows 1 to S, so the low end is n plus E and the high end is n times
		// S plus E.
		return new int[] { n + extra, n * int.Parse(nd[1]) + extra };
	}

	[Theory]
	[InlineData("Easy", 2)]
	[InlineData("Medium", 3)]
	[InlineData("Hard", 4)]
	public void ANewRunRollsEachStatInItsRangeBuysEquipmentAndEntersTheBuilding(string difficulty, int seed)
	{
		// Each difficulty gets its own fixed seed, so every case replays the same rolls.
		GameRun.Start(true, false, seed);
		// Leaves the splash screen with a key, picks the difficulty and skips the comic to reach
		// the stat screen.
		GameRun.Do("wait 1.5", "key", "click Button_NewGame", "click Button_" + difficulty, "wait 1", "click Button_SkipComic", "wait 1");
		CGame pGame = CGameManager.mpGame;
		PlayerStats pPlayer = pGame.mpPlayer;

		int[] values = new int[7];
		int nHtHBeforeSkill = 0;
		for (int i = 0; i < 7; i++)
		{
			Assert.Contains(CLocalisationManager.GetText(pPlayer.mlStats[i]["text"]), GameRun.Label("Text_General"));
			GameRun.Do("click AT_StatRoll", "wait 1.5");
			int[] range = Range(pPlayer.mlStats[i]["dice"]);
			// The array is built again on each pass, in the order the stats are rolled: Endurance,
			// wounds, HtH, Marksman, Reflex, skill, equipment points. Only the i-th value is kept.
			values[i] = new[] { pGame.Endurance, pPlayer.mnWoundsMax, pGame.HtH, pGame.Marksman, pGame.Reflex, (int)pPlayer.meSkill, pGame.EquipmentPoints }[i];
			// Marksman is checked against -2 to 2 instead of its dice range.
			if (i == 3)
			{
				Assert.InRange(values[i], -2, 2);
			}
			else if (i != 5)
			{
				Assert.InRange(values[i], range[0], range[1]);
			}
			if (i == 4)
			{
				// HtH is taken before the skill roll, because a melee skill adds 1 to it
				// afterwards.
				nHtHBeforeSkill = pGame.HtH;
			}
			// The last stat step ends on AT_StatEquipment, which opens the equipment purchase.
			GameRun.Do(i < 6 ? "click AT_RollEnd" : "click AT_StatEquipment");
		}
		// A new character starts at full wounds.
		Assert.Equal(pPlayer.mnWoundsMax, pGame.Wounds);
		Assert.InRange(values[5], 1, 6);
		Assert.Equal(nHtHBeforeSkill + (pPlayer.meSkill == ESkillType.ST_Melee ? 1 : 0), pGame.HtH);

		// the points can't be overspent: every card clicked, only what the points cover is taken
		int nPoints = pGame.EquipmentPoints;
		// The pistol is clicked first, so it must become Equipment[0] with one clip.
		GameRun.Do("click Item_Pistol_Name");
		// Every other card is then clicked in the order GetEquipment gives it, more than the
		// points can pay for.
		foreach (StatsEquipmentBase pEquipment in CStatsManager.GetEquipment)
		{
			if (pEquipment.Name != "Item_Pistol_Name")
			{
				GameRun.Do("click " + pEquipment.Name);
			}
		}
		GameRun.Do("click Button_Continue", "wait 1.5");
		int nSpent = 0;
		pGame.Equipment.ForEach(e => nSpent += e.mpEquipment.Cost);
		Assert.Equal("Item_Pistol_Name", pGame.Equipment[0].mpEquipment.Name);
		Assert.Equal(1, pGame.Equipment[0].mnClips);
		// Points left equal the starting points minus the summed cost of what was taken, and they
		// never fall below zero.
		Assert.Equal(nPoints - nSpent, pGame.EquipmentPoints);
		Assert.InRange(pGame.EquipmentPoints, 0, nPoints);

		// tutorial replay is on: the six start boxes, each confirmed
		GameRun.Do("click AT_InitEnd", "wait 0.5");
		// Boxes TutorialBoxOverlay01 to 06 come one at a time, and the clock stays at 120 while
		// they are open.
		for (int i = 1; i <= 6; i++)
		{
			Assert.NotNull(GameRun.Find("TutorialBoxOverlay0" + i));
			Assert.Equal(120, pGame.GameTime);
			GameRun.Do("click AT_TutorialConfirm", "wait 0.5");
		}
		GameRun.Do("wait 2");
		Assert.Null(GameRun.Find("TutorialOverlay"));
		// Once the tutorial closes, the first card is drawn and its minute is taken, 120 to 119.
		Assert.Equal(119, pGame.GameTime);
		Assert.Equal(EGameState.GS_PreAction, pGame.GameState);
		// The card on the table is the one the player records as current.
		Assert.Equal(pPlayer.mCurrentCardID, pGame.mpHouseCard.mpStatsCard.Identifier);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseResumesSavesOnlyAtASavePointAndQuitsToTheMenu()
	{
		GameRun.NewRun("Medium");
		// Pausing sets timeScale to 0. Save is enabled because a new run starts at a save point.
		GameRun.Do("click Button_Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameRun.Find("Button_Save").GetComponent<UIButton>().isEnabled);
		// Options and Help each lead back to the pause screen, not to the game.
		GameRun.Do("click Button_Options", "click mpBack", "click Button_Help", "click Button_Back");
		Assert.NotNull(GameRun.Find("Pause"));
		GameRun.Do("click Button_Back");
		// Back from pause sets timeScale to 1 again.
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(GameRun.Find("Game"));

		// Saves to slot 1, after which its label shows "Save 1".
		GameRun.Do("click Button_Pause", "click Button_Save", "click Button_Save_01");
		Assert.True(CSaveManager.SaveExists(1));
		Assert.Equal("Save 1", GameRun.Label("Text_Save_Slot_01"));
		// A second click on a filled slot asks before overwriting it.
		GameRun.Do("click Button_Save_01");
		Assert.Contains("Overwrite", GameRun.Label("Text_Confirm"));
		// The two Backs leave the save screen and then the pause screen.
		GameRun.Do("click Button_Confirm", "click Button_Back", "click Button_Back");

		// once the card is turned there is no saving until the next card
		GameRun.Do("click AT_Continue", "wait 2", "click Button_Pause");
		// With the card turned by AT_Continue, the pause screen's Save is disabled.
		Assert.False(GameRun.Find("Button_Save").GetComponent<UIButton>().isEnabled);

		GameRun.Do("click Button_Quit", "click Button_Confirm", "wait 0.5");
		// Quitting from pause ends the run and goes back to the menu. timeScale returns to 1,
		// though pause had set it to 0.
		Assert.Null(CGameManager.mpGame);
		Assert.Equal("Menu_Standard", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(GameRun.Find("MainMenu"));
	}

	[Fact]
	public void TheHeldEquipmentIsShownScrolledAndFilteredByCategory()
	{
		GameRun.NewRun("Medium");
		// Five held items, of which the pistol and the assault rifle are the guns.
		foreach (string name in new[] { "Item_Pistol_Name", "Item_MediKit_Name", "Item_Antidote_Name", "Item_AntiRad_Name", "Item_AssaultRifle_Name" })
		{
			GameRun.Give(name);
		}
		GameRun.Do("click Button_Equipment", "wait 0.5");
		Assert.NotNull(GameRun.Find("Item_Pistol_Name"));

		// from the fourth item a filter with two items still shows both
		GameRun.Do("click Button_ArrowRight", "wait 1", "click Button_ArrowRight", "wait 1", "click Button_ArrowRight", "wait 1", "click Button_Gun", "wait 0.5");
		// Three right arrows scroll to the fourth item before the gun filter is applied.
		Assert.Empty(Engine.Errors);
		Assert.NotNull(GameRun.Find("Item_Pistol_Name"));
		Assert.NotNull(GameRun.Find("Item_AssaultRifle_Name"));
		Assert.Null(GameRun.Find("Item_MediKit_Name"));
		// Cancel closes the equipment screen and returns to Game.
		GameRun.Do("click Button_Cancel");
		Assert.NotNull(GameRun.Find("Game"));
	}

	[Fact]
	public void ASavedRunComesBackWithItsStatsEquipmentClockScoreAndDecks()
	{
		// Hard, seed 5; the listed cards come up first, so the Empty01 card is followed by
		// Zombie01.
		GameRun.NewRun("Hard", 5, "Empty01", "Zombie01");
		CGame pGame = CGameManager.mpGame;
		WeaponInfo pPistol = GameRun.Give("Item_Pistol_Name");
		// Uses, clips, CATS, score and poison are all set away from their starting values, so the
		// load has something to restore.
		pPistol.mnWeaponUses = 3;
		pPistol.mnClips = 1;
		pPistol.mbCats = true;
		GameRun.Give("Item_Chainsaw_Name");
		pGame.GameScore = 42;
		pGame.mpPlayer.mnPoison = 1;
		// the next card's save point keeps all this
		GameRun.Do("click AT_Continue", "wait 1", "click AT_EndTurn", "wait 2");
		// Continuing past Empty01 and ending the turn draws Zombie01. The decks, clock and player
		// stats are recorded at that save point.
		List<string> lDiscard = CGameManager.mHouseDeckDiscard1.ConvertAll(c => c.Identifier);
		int nDeck1 = CGameManager.mHouseDeck1.Count;
		int nTime = pGame.GameTime;
		// PlayerStats is copied, so the snapshot does not follow later changes to the player.
		PlayerStats pSaved = new PlayerStats(pGame.mpPlayer);
		GameRun.Do("click Button_Pause", "click Button_Save", "click Button_Save_02", "click Button_Back", "click Button_Back",
			"click Button_Pause", "click Button_Quit", "click Button_Confirm", "wait 0.5");

		// a new start on the same data folder plays another run to its end: Continue still loads the save
		GameRun.Start(true, true);
		// A short Easy run ends when its clock runs out: GameTime is set to 1, so the next card
		// takes the last minute.
		GameRun.BeginRun("Easy", "Empty01");
		CGameManager.mpGame.GameTime = 1;
		GameRun.Do("click AT_Retrace", "wait 1", "click AT_EndTurn", "wait 2");
		Assert.NotNull(GameRun.Find("EndGame"));
		// Continue on the main menu loads the latest save, slot 2.
		GameRun.Do("click Button_MainMenu", "wait 0.5", "click Button_Continue", "wait 2");
		pGame = CGameManager.mpGame;
		Assert.Equal("Game_Widescreen", Application.loadedLevelName);
		// The Hard button creates GD_Classic.
		Assert.Equal(EGameDifficulty.GD_Classic, pGame.mpPlayer.meDifficulty);
		Assert.Equal(nTime, pGame.GameTime);
		Assert.Equal(42, pGame.GameScore);
		Assert.Equal(1, pGame.mpPlayer.mnPoison);
		Assert.Equal(pSaved.mnHtH, pGame.HtH);
		Assert.Equal(pSaved.mnReflex, pGame.Reflex);
		Assert.Equal(pSaved.mnWounds, pGame.Wounds);
		Assert.Equal(pSaved.mnEquipmentPoints, pGame.EquipmentPoints);
		WeaponInfo pLoaded = pGame.Equipment.Find(e => e.mpEquipment.Name == "Item_Pistol_Name");
		Assert.Equal(3, pLoaded.mnWeaponUses);
		Assert.Equal(1, pLoaded.mnClips);
		Assert.True(pLoaded.mbCats);
		// Just the pistol and the chainsaw; nothing is added or lost in the load.
		Assert.Equal(2, pGame.Equipment.Count);
		Assert.Equal("Zombie01", pGame.mpHouseCard.mpStatsCard.Identifier);
		Assert.Equal(lDiscard, CGameManager.mHouseDeckDiscard1.ConvertAll(c => c.Identifier));
		Assert.Equal(nDeck1, CGameManager.mHouseDeck1.Count);
		// Every house card is accounted for: both decks, the discard and the one card in play
		// (+1).
		Assert.Equal(CStatsManager.AllHouseCards.Count, CGameManager.mHouseDeck1.Count + CGameManager.mHouseDeck2.Count + lDiscard.Count + 1);
	}
}
