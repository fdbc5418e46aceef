/*
 * Plays the menu scene from the game's start through GameRun.Play, whose first argument sets
 * whether the app is owned and whose steps wait, press a key, click, slide or show. The returned
 * text is what the "show" steps printed: the screen's name in brackets, such as "[MainMenu]", and
 * "Label: text" lines. A true last argument starts again while keeping the data the earlier start
 * left. Later steps go on through GameRun.Do, and GameRun.Find and GameRun.Label read objects and
 * label text from the scene. The tests check which screen is reached, which buttons are enabled
 * and what persists into the next start.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene's jobs, played through the player.
/// </summary>
public class MenuTests
{
	[Fact]
	public void NotOwnedStopsAtTheSteamErrorScreen()
	{
		string output = GameRun.Play(false, new[] { "wait 2", "show", "key", "wait 6", "show" });

		// Without ownership the game stops at the error screen, and neither a key nor six more
		// seconds leave it, so both shows print [SteamError].
		Assert.Contains("SteamError: User does not own app", output);
		Assert.DoesNotContain("[MainMenu]", output);
		Assert.Equal(2, output.Split("[SteamError]").Length - 1);
		Assert.DoesNotContain("SteamSucess", output);
	}

	[Fact]
	public void OwnedSplashGoesToTheMenuAfterFiveSecondsOrAtOnceOnAKey()
	{
		string output = GameRun.Play(true, new[] { "wait 4.5", "show", "wait 1", "show" });
		// At 4.5 seconds the splash is still up; after 5.5 seconds the menu has replaced it.
		Assert.Contains("SteamSucess: Attempting stat download", output);
		// The stat download registers the game's four achievements.
		Assert.Equal(4, CAchievementManager.GetAchievementNum());
		Assert.True(output.IndexOf("[GTNSplash]") < output.IndexOf("[MainMenu]"));

		// A key after 1.5 seconds leaves the splash at once.
		output = GameRun.Play(true, new[] { "wait 1.5", "key", "show" });
		Assert.Contains("[MainMenu]", output);
	}

	[Fact]
	public void MainMenuOffersLoadAndContinueOnlyForSavesAndAsksBeforeQuitting()
	{
		GameRun.Play(true, new[] { "wait 1.5", "key", "wait 0.1" });
		// On fresh data, neither Load nor Continue is enabled.
		Assert.False(GameRun.Find("Button_Load").GetComponent<UIButton>().isEnabled);
		Assert.False(GameRun.Find("Button_Continue").GetComponent<UIButton>().isEnabled);

		// a save in slot 3 that is not the latest: Load only
		CSaveManager.DeleteAll();
		// Slot 3 is saved, but LatestSave is not set.
		CSaveManager.SetInt("Time", 100);
		CSaveManager.SaveSlot(3);
		GameRun.Play(true, new[] { "wait 1.5", "key", "wait 0.1" }, true);
		Assert.True(GameRun.Find("Button_Load").GetComponent<UIButton>().isEnabled);
		Assert.False(GameRun.Find("Button_Continue").GetComponent<UIButton>().isEnabled);

		CSaveManager.DeleteAll();
		// With LatestSave pointing at slot 3, Continue is enabled too.
		CSaveManager.SetInt("LatestSave", 3);
		CSaveManager.SaveMeta();
		GameRun.Play(true, new[] { "wait 1.5", "key", "wait 0.1" }, true);
		Assert.True(GameRun.Find("Button_Continue").GetComponent<UIButton>().isEnabled);

		// Do returns the shown output in the same way Play does.
		string output = GameRun.Do("click Button_Quit", "show", "click Button_Cancel", "show");
		Assert.Contains("Text_Confirm: Are you sure", output);
		// Cancel on the quit confirmation leaves the menu shown, and only Confirm asks the engine
		// to quit.
		Assert.EndsWith("[MainMenu]\n", output.Replace("\r", ""));
		Assert.False(Engine.QuitRequested);
		GameRun.Do("click Button_Quit", "click Button_Confirm");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void OptionsAreSetShownAndKeptForTheNextStart()
	{
		// The sliders at 0.25 and 0.5 show as 25 and 50. Dice, tutorial replay and new equipment
		// are each toggled off.
		GameRun.Play(true, new[] { "wait 1.5", "key", "click Button_Options", "slide mpMusicSlider 0.25", "slide mpSFXSlider 0.5", "click mpDiceEnabledButton", "click mpTutorialReplayButton", "click mpNewEquipmentButton" });
		Assert.Equal("25", GameRun.Label("mpMusicText"));
		Assert.Equal("50", GameRun.Label("mpSFXText"));
		Assert.NotNull(GameRun.Find("mpDiceOffText"));
		Assert.Null(GameRun.Find("mpDiceOnText"));
		Assert.False(GameRun.Find("mpNewEquipmentButton").GetComponent<UICheckbox>().isChecked);
		GameRun.Do("click mpBack");
		Assert.NotNull(GameRun.Find("MainMenu"));

		// The next start reads the options back: music volume, slider text and all three toggles.
		GameRun.Play(true, new[] { "wait 1.5", "key", "click Button_Options" }, true);
		Assert.Equal(0.25f, CSoundManager.MusicVolume);
		Assert.Equal("25", GameRun.Label("mpMusicText"));
		Assert.False(GameRun.Find("mpDiceEnabledButton").GetComponent<UICheckbox>().isChecked);
		Assert.False(GameRun.Find("mpTutorialReplayButton").GetComponent<UICheckbox>().isChecked);
		Assert.NotNull(GameRun.Find("mpEquipmentOffText"));
	}

	[Fact]
	public void AboutCreditsHelpAndAchievementsGoBackWhereTheirCodeSays()
	{
		// The About, Help and Achievements screens are each visited and shown before going back,
		// and the Achievements screen twice.
		string output = GameRun.Play(true, new[] { "wait 1.5", "key", "click Button_About", "click Button_Twitter", "click Button_Credits", "click Button_Back",
			"click Button_About", "click Button_Help", "show", "click Button_Back", "show", "click Button_Back", "click Button_Achievements", "show", "click Button_Back", "click Button_Achievements", "show", "click Button_Back", "show" });

		// The Twitter button opens its page through Application.OpenURL, which prints this line.
		Assert.Contains("OpenURL: http://twitter.com/examplestudio", output);
		for (int i = 1; i <= 6; i++)
		{
			Assert.Contains("Help_Text_" + i + ": ", output);
		}
		// All six help texts are found in the English texts.
		Assert.DoesNotContain("Cannot find", output);
		Assert.Contains("[Help]", output);
		Assert.Contains("[About]", output);
		// On fresh data, the easy best score shows 0.
		Assert.Contains("mpEasyScore: Easy: 0", output);
		// three entries on each visit, the second visit's in place of the first's
		Assert.Equal(6, output.Split("Text_Achievement_Title").Length - 1);
		Assert.EndsWith("[MainMenu]\n", output.Replace("\r", ""));
	}

	[Theory]
	[InlineData("Easy", EGameDifficulty.GD_Easy)]
	[InlineData("Medium", EGameDifficulty.GD_Medium)]
	[InlineData("Hard", EGameDifficulty.GD_Classic)]
	public void EachDifficultyCreatesARunAndTheComicLeadsToTheGame(string button, EGameDifficulty eDifficulty)
	{
		GameRun.Play(true, new[] { "wait 1.5", "key", "click Button_NewGame", "click Button_" + button, "wait 1" });
		Assert.Equal(eDifficulty, CGameManager.mpGame.mpPlayer.meDifficulty);
		Assert.Equal("MotionComic", Application.loadedLevelName);

		// Four NextScene clicks keep to the comic; the fifth enters the game.
		for (int i = 0; i < 4; i++)
		{
			GameRun.Do("click Button_NextScene", "wait 1.5");
			Assert.Equal("MotionComic", Application.loadedLevelName);
		}
		GameRun.Do("click Button_NextScene", "wait 0.5");
		Assert.Equal("Game_Widescreen", Application.loadedLevelName);
		// AT_StatRoll being present means character creation has begun.
		Assert.NotNull(GameRun.Find("AT_StatRoll"));
	}

	[Fact]
	public void SkipEntersTheGameAtOnceAndCancelReturnsToTheMenu()
	{
		GameRun.Play(true, new[] { "wait 1.5", "key", "click Button_NewGame", "click Button_Cancel" });
		Assert.NotNull(GameRun.Find("MainMenu"));
		Assert.Null(CGameManager.mpGame);

		GameRun.Do("click Button_NewGame", "click Button_Easy", "wait 1", "click Button_SkipComic", "wait 0.5");
		Assert.Equal("Game_Widescreen", Application.loadedLevelName);
	}

	[Fact]
	public void LoadScreenLoadsAnExistingSlotAndFailsOnAnEmptyOne()
	{
		GameRun.NewRun("Medium");
		GameRun.Do("click Button_Pause", "click Button_Save", "click Button_Save_01", "click Button_Back", "click Button_Back");
		// The clock at the save point, to compare with after loading.
		int nTime = CGameManager.mpGame.GameTime;

		GameRun.Play(true, new[] { "wait 1.5", "key", "click Button_Load", "show", "click Button_Save_02" }, true);
		// Slot 2 is empty, so choosing it plays the fail sound and stays in the menu.
		Assert.True(CSoundManager.IsSFXPlaying("SFX_Fail"));
		Assert.Equal("Menu_Standard", Application.loadedLevelName);
		GameRun.Do("click Button_Back");
		Assert.NotNull(GameRun.Find("MainMenu"));

		// Slot 1 loads the saved run into the game scene.
		GameRun.Do("click Button_Load", "click Button_Save_01", "wait 1");
		Assert.Equal("Game_Widescreen", Application.loadedLevelName);
		// the saved card is drawn again, so its minute is taken again from the saved clock
		Assert.Equal(nTime, CGameManager.mpGame.GameTime);
	}
}
