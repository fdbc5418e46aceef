/*
 * Plays house cards through GameRun after NewRun deals a chosen run: a difficulty, a seed, and the
 * identifiers of the cards that come up first. Tests set stats such as Reflex, HtH, Marksman or
 * mnLuckyModifier to extremes so that a roll's outcome is certain, then click the offered actions
 * and check the clock, wounds, score, decks, equipment and end screen. Where a test changes a
 * shared card's Chance in CStatsManager.AllHouseCards, it restores it in a finally block so later
 * tests see the shipped data. Engine.Errors being empty at the end shows nothing logged an error
 * along the way.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Play: house cards, fights, traps, finds, leaving the building and the end of a run.
/// </summary>
public class PlayTests
{
	static CGame Game
	{
		get { return CGameManager.mpGame; }
	}

	static StatsEnemy Enemy
	{
		// Casts the current combat card to StatsEnemy; only valid while a fight is on.
		get { return (StatsEnemy)Game.mpCurrentCombat; }
	}

	[Fact]
	public void EachCardCostsAMinuteGoesOnTheDiscardAndAnEmptyFirstDeckMovesPlayToTheSecond()
	{
		GameRun.NewRun("Easy", 1, "Empty01", "Empty01");
		// Drawing the first Empty01 has taken a minute, 120 to 119.
		Assert.Equal(119, Game.GameTime);
		Assert.Equal(CLocalisationManager.GetText("Card_Empty_Name"), GameRun.Label("Text_Name"));
		// all of the first deck but its next card is already played
		Game.mlCurrentDiscard.AddRange(Game.mlCurrentDeck.GetRange(1, Game.mlCurrentDeck.Count - 1));
		// Moves all of the first deck but its next card to the discard, so one more draw empties
		// it.
		Game.mlCurrentDeck.RemoveRange(1, Game.mlCurrentDeck.Count - 1);
		int nDiscard = Game.mlCurrentDiscard.Count;

		GameRun.Do("click AT_Retrace", "wait 1");
		Assert.Equal(CLocalisationManager.GetText("Card_Empty_Name"), GameRun.Label("Text_General"));
		GameRun.Do("click AT_EndTurn", "wait 2");
		Assert.Equal(118, Game.GameTime);
		// The played card goes on the first discard pile, and the flag stays off because the first
		// deck still had its card.
		Assert.Equal(nDiscard + 1, CGameManager.mHouseDeckDiscard1.Count);
		Assert.False(Game.mpPlayer.mbSecondDeck);

		int nSecond = CGameManager.mHouseDeck2.Count;
		GameRun.Do("click AT_Retrace", "wait 1", "click AT_EndTurn", "wait 2");
		// The next draw finds the first deck empty, switches to the second deck, takes its top
		// card and announces the change.
		Assert.True(Game.mpPlayer.mbSecondDeck);
		Assert.Same(CGameManager.mHouseDeck2, Game.mlCurrentDeck);
		Assert.Equal(nSecond - 1, CGameManager.mHouseDeck2.Count);
		Assert.Equal(117, Game.GameTime);
		Assert.Equal(CLocalisationManager.GetText("Announcement_SecondDeck"), GameRun.Label("Text_General"));
	}

	[Fact]
	public void AnEnemyIsShotOrFoughtAndStrikesBackOnAMissOrALostRound()
	{
		GameRun.NewRun("Medium", 3, "Zombie01", "Zombie01", "Zombie01");
		WeaponInfo pPistol = GameRun.Give("Item_Pistol_Name");
		// Reflex 0 lets every strike land.
		Game.Reflex = 0;
		GameRun.Do("click AT_Continue", "wait 2");
		Assert.NotNull(GameRun.Find("AT_Ranged"));
		Assert.NotNull(GameRun.Find("AT_Lucky"));
		Assert.Null(GameRun.Find("AT_MeleeTool"));

		// a miss: the zombie strikes back and wounds are taken
		Game.Marksman = -20;
		// Marksman -20 makes the shot miss.
		int nWounds = Game.Wounds;
		GameRun.Do("click AT_Ranged", "wait 0.5", "click Button_Continue", "wait 0.5", "click AT_AutoMarksman", "wait 2");
		// One shot takes one of the pistol's six uses.
		Assert.Equal(5, pPistol.mnWeaponUses);
		GameRun.Do("click AT_StartReflex", "wait 2");
		// The strike back takes exactly the enemy's Damage from wounds.
		Assert.Equal(nWounds - Enemy.Damage, Game.Wounds);
		// ranged fire is spent after the first exchange
		Assert.Null(GameRun.Find("AT_Ranged"));

		// a won round of hand-to-hand kills it
		Game.HtH = 40;
		// HtH 40 wins the round.
		GameRun.Do("click AT_Melee", "wait 0.5", "click AT_StartMelee", "wait 2");
		// One zombie killed scores 5.
		Assert.Equal(5, Game.GameScore);
		Assert.Empty(Game.mlCurrentCombat);
		Assert.NotNull(GameRun.Find("AT_EndTurn"));

		// a lost round lets the next one strike
		GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Continue", "wait 2");
		// HtH -40 loses the round, which brings the reflex prompt.
		Game.HtH = -40;
		GameRun.Do("click AT_Melee", "wait 0.5", "click AT_StartMelee", "wait 2");
		Assert.NotNull(GameRun.Find("AT_StartReflex"));
		// and a lucky shot kills outright
		GameRun.Do("click AT_StartReflex", "wait 2");
		// A lucky modifier of 10 makes the lucky shot kill, bringing the score to 10. Lucky can
		// then no longer be used.
		Game.mnLuckyModifier = 10;
		GameRun.Do("click AT_Lucky", "wait 0.5", "click AT_StartLucky", "wait 2");
		Assert.Equal(10, Game.GameScore);
		Assert.False(Game.mbLuckyAvailable);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeHideItemsAndTheMeleeToolEndOrGoOnWithTheFight()
	{
		GameRun.NewRun("Medium", 4, "Zombie01", "Zombie01", "Door01");
		GameRun.Give("Item_Chainsaw_Name");
		WeaponInfo pGrenade = GameRun.Give("Item_Grenade_Name");
		// Reflex 12 makes every dodge succeed, so the loop ends with no wounds.
		Game.Reflex = 12;
		GameRun.Do("click AT_Continue", "wait 2");
		// escape and hide: either the fight ends or the zombie attacks (and is dodged)
		for (int i = 0; i < 10 && Game.mpCurrentCombat != null; i++)
		{
			// Escape and Hide alternate for at most ten tries, and each strike they let through is
			// dodged.
			GameRun.Do(i % 2 == 0 ? "click AT_Escape" : "click AT_Hide", "wait 2");
			if (Game.mpCurrentCombat != null)
			{
				Assert.NotNull(GameRun.Find("AT_StartReflex"));
				GameRun.Do("click AT_StartReflex", "wait 2");
			}
		}
		Assert.Null(Game.mpCurrentCombat);
		// Leaving a fight without a kill scores nothing.
		Assert.Equal(0, Game.GameScore);

		// the grenade, an item, does its wounds and is used up
		GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Continue", "wait 2", "click AT_Item", "wait 0.5");
		Assert.NotNull(GameRun.Find("Item_Grenade_Name"));
		GameRun.Do("click Button_Continue", "wait 2");
		// The grenade's one use is spent, and the fight ends with it.
		Assert.Equal(0, pGrenade.mnWeaponUses);
		Assert.Null(Game.mpCurrentCombat);

		// the chainsaw on a door: the door never strikes back
		GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Continue", "wait 2");
		// The next card is the door.
		Assert.Equal("Door", Enemy.Type);
		for (int i = 0; i < 10 && Game.mpCurrentCombat != null; i++)
		{
			GameRun.Do("click AT_MeleeTool", "wait 0.5", "click Button_Continue", "wait 0.5", "click AT_AutoMelee", "wait 2");
			// A door never strikes, so the reflex prompt never appears.
			Assert.Null(GameRun.Find("AT_StartReflex"));
		}
		Assert.Null(Game.mpCurrentCombat);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WaitingMayBringAWanderingZombieAndSeveralEnemiesAreChosenBetween()
	{
		GameRun.NewRun("Easy", 2, "Mutant01");
		// Reflex 12 dodges any strike while waiting.
		Game.Reflex = 12;
		GameRun.Do("click AT_Retrace", "wait 2");
		int nTime = Game.GameTime;
		int nWaits = 0;
		// Waits until a second enemy joins, up to 40 times; each wait costs one minute.
		while (Game.mlCurrentCombat.Count < 2 && nWaits < 40)
		{
			GameRun.Do("click AT_Wait", "wait 2");
			nWaits++;
		}
		Assert.Equal(nTime - nWaits, Game.GameTime);
		// The wandering zombie becomes the current enemy, with ranged fire open against it.
		Assert.Equal("Zombie", Enemy.Type);
		Assert.True(Game.mbRangedAvailable);

		// the message box names the enemy picked
		GameRun.Do("click AT_SelectEnemy", "wait 0.5", "show", "click Card_2", "click Button_Continue", "wait 1");
		// Card_2 picks the zombie and Card_1 picks the mutant, and the box shows the picked one's
		// name each time.
		Assert.Equal("Zombie", Enemy.Type);
		Assert.Equal(CLocalisationManager.GetText(Enemy.Name), GameRun.Label("Text_General"));
		GameRun.Do("click AT_SelectEnemy", "wait 0.5", "click Card_1", "click Button_Continue", "wait 1");
		Assert.Equal("Mutant", Enemy.Type);
		Assert.Equal(CLocalisationManager.GetText(Enemy.Name), GameRun.Label("Text_General"));
		Assert.Equal(EGameState.GS_Responce, Game.GameState);
	}

	[Fact]
	public void TrapsToolsFindsAndReloading()
	{
		GameRun.NewRun("Medium", 6, "Tripwire01", "Pit01", "ItemFound01", "SpareClip01", "Refill01");
		GameRun.Give("Item_WireCutters_Name");
		WeaponInfo pPistol = GameRun.Give("Item_Pistol_Name");
		WeaponInfo pAntidote = GameRun.Give("Item_Antidote_Name");
		// Both set to 0 so that the refill and the reload can be seen.
		pAntidote.mnWeaponUses = 0;
		pPistol.mnWeaponUses = 0;
		int nWounds = Game.Wounds;

		// the trap tool is offered first and disarms it
		GameRun.Do("click AT_Continue", "wait 2");
		// The wire cutters disarm the tripwire, leaving wounds as they were.
		Assert.NotNull(GameRun.Find("AT_TrapTool"));
		GameRun.Do("click AT_TrapTool", "wait 0.5", "click Button_Continue", "wait 2");
		Assert.NotNull(GameRun.Find("AT_EndTurn"));
		Assert.Equal(nWounds, Game.Wounds);

		// a sprung pit does its harm
		StatsCardBase pPit = CStatsManager.AllHouseCards.Find(c => c.Identifier == "Pit01");
		string sChance = pPit.Chance;
		pPit.Chance = "1d6:7";
		// A chance of "1d6:7" never passes, so the pit is sprung for certain.
		try
		{
			// the cutters are offered here too: Continue again springs it
			GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Continue", "wait 2", "click AT_Continue", "wait 2");
		}
		finally
		{
			pPit.Chance = sChance;
		}
		// The pit takes 1 to 6 wounds.
		Assert.InRange(nWounds - Game.Wounds, 1, 6);

		// The item find gives a MediKit, the spare clip raises the pistol's clips to 2, and the
		// refill gives the antidote one use.
		GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Continue", "wait 2", "click AT_DumpItem", "wait 1");
		Assert.NotNull(Game.Equipment.Find(e => e.mpEquipment.Name == "Item_MediKit_Name"));
		GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Continue", "wait 2", "click AT_DumpClip", "wait 1");
		Assert.Equal(2, pPistol.mnClips);
		GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Continue", "wait 2", "click AT_DumpRefil", "wait 1");
		Assert.Equal(1, pAntidote.mnWeaponUses);

		GameRun.Do("click AT_ReloadWeapon", "wait 1");
		// Reloading fills the pistol to 6 uses and takes one clip, 2 to 1.
		Assert.Equal(6, pPistol.mnWeaponUses);
		Assert.Equal(1, pPistol.mnClips);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeBuildingTakesItsRoundsThenGivesItsRewardsAndSpendsThePoints()
	{
		// Thirteen empty cards, so nothing interrupts the way out.
		GameRun.NewRun("Easy", 7, Enumerable.Repeat("Empty01", 13).ToArray());
		GameRun.Do("click AT_Retrace", "wait 1", "click AT_ExitBuilding", "wait 2");
		// ExitRounds plus the current card is the number of cards announced: 2 to 12.
		int nCards = Game.ExitRounds + 1;
		Assert.InRange(nCards, 2, 12);
		Assert.Contains(nCards.ToString(), GameRun.Label("Text_General"));
		// the exit comes after the announced cards; Equipment, the re-entry, is not offered on the way
		for (int i = 1; i < nCards; i++)
		{
			GameRun.Do("click AT_Retrace", "wait 1");
			Assert.Null(GameRun.Find("AT_GameEquipment"));
			// The click on the absent Equipment button must change nothing before the turn ends.
			GameRun.Do("click AT_GameEquipment", "click AT_EndTurn", "wait 2");
			Assert.Equal(nCards - 1 - i, Game.ExitRounds);
		}
		GameRun.Do("click AT_Retrace", "wait 1");
		// On the last card, the exit is no longer offered.
		Assert.Null(GameRun.Find("AT_ExitBuilding"));
		int nWounds = Game.Wounds;
		int nPoints = Game.EquipmentPoints;
		int nTime = Game.GameTime;
		GameRun.Do("click AT_EndTurn", "wait 1");
		// Leaving sets ExitRounds to -1. The rewards: 1 to 6 wounds back, 0 to 5 points, 2 to 12
		// minutes off the clock, and the laser lance.
		Assert.Equal(-1, Game.ExitRounds);
		Assert.InRange(Game.Wounds - nWounds, 1, 6);
		Assert.InRange(Game.EquipmentPoints - nPoints, 0, 5);
		Assert.InRange(nTime - Game.GameTime, 2, 12);
		Assert.NotNull(Game.Equipment.Find(e => e.mpEquipment.Name == "Item_LaserLance_Name"));

		// Two points pay for the pistol exactly, leaving 0, after which the card's choices return.
		Game.EquipmentPoints = 2;
		GameRun.Do("click AT_GameEquipment", "click Item_Pistol_Name", "click Button_Continue", "wait 2");
		Assert.Equal(0, Game.EquipmentPoints);
		Assert.NotNull(Game.Equipment.Find(e => e.mpEquipment.Name == "Item_Pistol_Name"));
		Assert.Equal(EGameState.GS_PreAction, Game.GameState);
	}

	[Fact]
	public void TheRemoteCameraStealthSuitClimbingGearAndCATSDoWhatTheyName()
	{
		GameRun.NewRun("Medium", 10, "Zombie01", "Mutant01", "Slime01", "Empty01");
		GameRun.Give("Item_RemoteCamera_Name");
		GameRun.Give("Item_StealthSuit_Name");
		WeaponInfo pPistol = GameRun.Give("Item_Pistol_Name");
		GameRun.Give("Item_CATS_Name");
		// the card's choices again, with these held
		Game.GameState = EGameState.GS_PreAction;
		GameRun.Do("wait 0.1");

		// before the card is turned: the camera shows the next three cards
		GameRun.Do("click AT_Item", "wait 0.5", "click Item_RemoteCamera_Name", "click Button_Continue", "wait 0.5");
		Assert.NotNull(GameRun.Find("CardSelect"));
		// The camera shows the three cards after the zombie; the first is the mutant.
		Assert.Equal(CLocalisationManager.GetText("Card_Mutant_Name"), GameRun.Find("Card_1").transform.FindChild("Text_Name").GetComponent<UILabel>().text);
		Assert.NotNull(GameRun.Find("Card_3"));
		GameRun.Do("click Button_Cancel", "wait 1");
		Assert.Equal(EGameState.GS_PreAction, Game.GameState);

		// the stealth suit gives bypass rounds: the zombie is passed by
		GameRun.Do("click AT_Item", "wait 0.5", "click Item_StealthSuit_Name", "click Button_Continue", "wait 2");
		// The stealth suit gives bypass rounds, which let the zombie be passed.
		Assert.True(Game.BypassRounds > 0);
		GameRun.Do("click AT_Bypass", "wait 1");
		Assert.Null(Game.mpCurrentCombat);
		Assert.NotNull(GameRun.Find("AT_EndTurn"));

		// climbing gear climbs past the mutant
		GameRun.Give("Item_ClimbingGear_Name");
		GameRun.Do("click AT_EndTurn", "wait 2", "click AT_Climb", "wait 1");
		Assert.Null(Game.mpCurrentCombat);
		// Climbing past the mutant also ends the bypass rounds.
		Assert.Equal(0, Game.BypassRounds);

		// the CATS is attached to the pistol
		GameRun.Do("click AT_ClearItem", "wait 0.5", "click Button_Continue", "wait 0.5", "click Button_Continue", "wait 1");
		// Attaching the CATS removes it from equipment and lists it as destroyed.
		Assert.True(pPistol.mbCats);
		Assert.Null(Game.Equipment.Find(e => e.mpEquipment.Name == "Item_CATS_Name"));
		Assert.Contains("Item_CATS_Name", Game.mpPlayer.mpDestroyedEquipment);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("win")]
	[InlineData("draw")]
	[InlineData("lose_wounds")]
	[InlineData("lose_time")]
	[InlineData("lose_implosion")]
	[InlineData("lose_venom")]
	[InlineData("lose_radiation")]
	[InlineData("lose_slime")]
	[InlineData("lose_no_weapon")]
	public void EachEndingIsReachedByItsRuleAndShownOnTheEndScreen(string ending)
	{
		// Each ending gets the card that leads to it; time endings use a plain Empty01.
		string first = ending.StartsWith("win") || ending == "draw" || ending == "lose_no_weapon" ? "Darkness01"
			: ending == "lose_venom" ? "Gas01" : ending == "lose_radiation" ? "Radiation01" : ending == "lose_slime" ? "Slime01"
			: ending == "lose_wounds" ? "Zombie01" : "Empty01";
		GameRun.NewRun("Medium", 8, "Empty01", first);
		// Reflex 0 lets every strike land.
		Game.Reflex = 0;
		// Continuing past Empty01 and ending the turn draws the chosen card.
		GameRun.Do("click AT_Continue", "wait 1", "click AT_EndTurn", "wait 2");
		StatsCardBase pGas = CStatsManager.AllHouseCards.Find(c => c.Identifier == "Gas01");
		string sChance = pGas.Chance;
		try
		{
			switch (ending)
			{
				case "win":
				case "draw":
					GameRun.Give("Item_LaserLance_Name");
					if (ending == "draw")
					{
						// Draw: the clock is at 1, so the win comes as time runs out.
						Game.GameTime = 1;
					}
					GameRun.Do("click AT_Continue", "wait 2");
					Game.mnLuckyModifier = 10;
					GameRun.Do("click AT_Lucky", "wait 0.5", "click AT_StartLucky", "wait 2");
					break;
				case "lose_no_weapon":
					GameRun.Do("click AT_Continue", "wait 2");
					break;
				case "lose_wounds":
				case "lose_slime":
					// One wound left, so the first strike that lands ends the run.
					Game.Wounds = 1;
					GameRun.Do("click AT_Continue", "wait 2");
					Game.HtH = -40;
					GameRun.Do("click AT_Melee", "wait 0.5", "click AT_StartMelee", "wait 2", "click AT_StartReflex", "wait 2");
					break;
				case "lose_time":
				case "lose_implosion":
					// The flag picks the ending: a clock running out on the second deck gives
					// implosion, and on the first deck, time.
					Game.mpPlayer.mbSecondDeck = ending == "lose_implosion";
					Game.GameTime = 1;
					GameRun.Do("click AT_Continue", "wait 2", "click AT_EndTurn", "wait 2");
					break;
				case "lose_venom":
				case "lose_radiation":
					// The gas chance never passes, and poison and radiation stand one below
					// Endurance, so one more point of either ends the run.
					pGas.Chance = "1d6:7";
					Game.mpPlayer.mnPoison = Game.Endurance - 1;
					Game.mpPlayer.mnRadiation = Game.Endurance - 1;
					GameRun.Do("click AT_Continue", "wait 2");
					break;
			}
		}
		finally
		{
			pGas.Chance = sChance;
		}

		CEndScreen pEnd = CUIManager.GetScreen("EndGame").GetComponent<CEndScreen>();
		// The ending string equals the EEndGameType member's name.
		EEndGameType eEnding = (EEndGameType)System.Enum.Parse(typeof(EEndGameType), ending);
		Assert.NotNull(GameRun.Find("EndGame"));
		Assert.Null(CGameManager.mpGame);
		Assert.Equal(CLocalisationManager.GetText(pEnd.GetEndText(eEnding)), GameRun.Label("mpGameOutcomeText"));
		Assert.NotNull(pEnd.mpGameOutcomeSprite.mainTexture);
		Assert.True(CSoundManager.IsMusicPlaying(ending == "win" || ending == "draw" ? "Music_Win" : "Music_Lose"));
		// a new ending is counted as seen
		GameRun.Do("wait 0.5");
		// In a fresh session this is the first ending seen, so the count is 1.
		int nSeen;
		Steamworks.SteamInterface.Stats.GetStat("stat_endings_seen", out nSeen);
		Assert.Equal(1, nSeen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFinishedRunIsScoredKeptAchievedCountedAndRankedThenTheMenuReturns()
	{
		GameRun.NewRun("Easy", 9, "Darkness01");
		GameRun.Give("Item_LaserLance_Name");
		GameRun.Do("wait 1.5");
		// this ending was seen in an earlier run
		Steamworks.SteamInterface.Stats.SetStat("stat_ending_win", 1);
		PlayerStats pPlayer = Game.mpPlayer;
		pPlayer.mnPoison = 1;
		pPlayer.mnWounds = pPlayer.mnWoundsMax - 2;
		// The score loses one WoundMultiplier per missing wound and one VenomMultiplier per
		// poison; with multipliers of 5 and 10, that is 100 - 10 - 10 = 80.
		int nExpected = 100 - 2 * CStatsManager.Stats.WoundMultiplier - CStatsManager.Stats.VenomMultiplier;
		GameRun.Do("click AT_Retrace", "wait 2");
		Game.mnLuckyModifier = 10;
		GameRun.Do("click AT_Lucky", "wait 0.5", "click AT_StartLucky", "wait 2");

		Assert.Equal(nExpected, CGameManager.mnEasyScore);
		Assert.True(CAchievementManager.GetAchievement("ACHIEVEMENT_WIN_EASY").IsCompleted);
		bool bAchieved;
		Steamworks.SteamInterface.Stats.GetAchievement("ACHIEVEMENT_WIN_EASY", out bAchieved);
		Assert.True(bAchieved);
		int nStat;
		Steamworks.SteamInterface.Stats.GetStat("stat_ending_win", out nStat);
		// The win count goes from 1 to 2, and the seen-endings count stays 0, with the first board
		// score at rank 1.
		Assert.Equal(2, nStat);
		// an ending seen before is not a new one
		Steamworks.SteamInterface.Stats.GetStat("stat_endings_seen", out nStat);
		Assert.Equal(0, nStat);
		// the first score on the board is its best, at rank 1
		Assert.Equal(CLocalisationManager.GetText("EndGame_ScoreNewRank").Replace("%attemptScore", nExpected.ToString()).Replace("%attemptRank", "1"), GameRun.Label("mpPlayerScore"));

		// the best score is kept in the meta file
		CGameManager.mnEasyScore = 0;
		CGameManager.LoadMetaData();
		Assert.Equal(nExpected, CGameManager.mnEasyScore);

		GameRun.Do("click Button_MainMenu", "wait 0.5");
		Assert.Equal("Menu_Standard", Application.loadedLevelName);
		Assert.NotNull(GameRun.Find("MainMenu"));
	}
}
