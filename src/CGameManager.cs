/*
 * Runs one card-game session from a single static class. It builds and reshuffles the house decks,
 * parses dice strings and rolls dice, and filters the player's equipment for an action against the
 * current house card. It also turns player actions into state changes on the one CGame held in
 * mpGame. The expected order is Initialise, then CreateGame or LoadGame, then InitialiseGame once
 * the scene exists. After that, DoAction and the roll and test helpers drive play until ExitGame
 * throws GameEndException, which DoAction catches and turns into FinishGame scoring. Settings go
 * through PlayerPrefs, while high scores and save slots go through CSaveManager; SaveGame writes
 * whatever SetSaveState or LoadGame last put in mpSaveStats.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using ManagedSteam;
using System;

/// <summary>
/// All state lives in static fields, so only one game can be in progress at a time; mpGame goes
/// back to null after FinishGame or QuitGame, and most members here read it without checking.
/// </summary>
public static class CGameManager
{
    public static bool SaveDataAvailable
    {
        // mnLatestSave keeps -1 until a slot is saved or the meta data holds a real slot number,
        // so any other value reports save data as available.
        get { return !(mnLatestSave == -1); }
    }
    /// <summary>
    /// Root of the on-screen dice, found by name in InitialiseGame; DiceRoll and EnemyDiceRoll
    /// search it for children named Dice_Roller_N, so visible rolls need InitialiseGame to have run
    /// first.
    /// </summary>
    private static Transform mpDice;
    /// <summary>
    /// Announcement overlay, also fetched in InitialiseGame; the DoAction branches, EnemyDiceRoll
    /// and HasEscaped that write text to it rely on that call having happened.
    /// </summary>
    private static CMessageBoxOverlay mpMessageBox;
    /// <summary>
    /// When false, dice are still shown but set without animation, and the turn timer is set to 0.5
    /// instead of mfTimerMax; saved and restored through the PlayerPrefs settings keys.
    /// </summary>
    public static bool mbDiceEnabled = true;
    public static bool mbReplayTutorial = true;
    public static bool mbNewEquipment = true;
    /// <summary>
    /// The running game. It is null before CreateGame or LoadGame and after FinishGame or QuitGame.
    /// Update, GetCards, InstantiateEffect, AnimationEnd, SetGameState and ExtraWoundsTest check it
    /// for null; the other members assume it is set.
    /// </summary>
    public static CGame mpGame;
    public static string mpTime;
    public static string LastMusic;
    /// <summary>
    /// Set false by CreateGame and true by LoadGame, then passed to CGame.InitialiseGame so
    /// initialisation can tell a fresh run from a restored one.
    /// </summary>
    public static bool mbLoadGame = false;
    public static EGameDifficulty meGameDifficulty;

    /// <summary>
    /// The two house decks are filled by HouseDecksCreate; the two discard lists are written to a
    /// slot by SaveGame and rebuilt by LoadGame from card identifiers. All five lists stay null
    /// until Initialise allocates them.
    /// </summary>
    public static List<StatsCardBase> mHouseDeck1;
    public static List<StatsCardBase> mHouseDeck2;
    public static List<StatsCardBase> mHouseDeckDiscard1;
    public static List<StatsCardBase> mHouseDeckDiscard2;
    public static List<StatsCardBase> mDestroyedCards;

    /// <summary>
    /// Cleared at the end of every run, in both FinishGame and QuitGame.
    /// </summary>
    public static List<Transform> DiceRolled;

    /// <summary>
    /// Snapshot that SaveGame writes; filled either by SetSaveState from the live player or by
    /// LoadGame from a slot.
    /// </summary>
    static PlayerStats mpSaveStats;
    /// <summary>
    /// One flag per tutorial, indexed by the integer value of ETutorial; Initialise creates exactly
    /// 13 entries.
    /// </summary>
    public static List<bool> mTutorials;
    /// <summary>
    /// Number string of the tutorial box currently visible, or null when none is shown;
    /// ShowTutorialBox uses it to find the box to hide.
    /// </summary>
    public static string mpTutorial;
    /// <summary>
    /// Best scores per difficulty, raised in FinishGame and persisted through SaveMetaData and
    /// LoadMetaData.
    /// </summary>
    public static int mnEasyScore = 0;
    public static int mnMediumScore = 0;
    public static int mnHardScore = 0;

    /// <summary>
    /// -1 means no slot is recorded; SaveGame sets it to the slot just written before saving the
    /// meta data.
    /// </summary>
    public static int mnLatestSave = -1;

    /// <summary>
    /// Written by ExitGame and read by FinishGame, which runs after GameEndException has unwound
    /// the stack.
    /// </summary>
    static EEndGameType mExitType;

    /// <summary>
    /// Must run before anything touches the deck lists, tutorial flags or DiceRolled, since all of
    /// them are null until created here. Calling it again replaces every list and resets all
    /// tutorial flags to false.
    /// </summary>
    public static void Initialise()
    {
        mHouseDeck1 = new List<StatsCardBase>();
        mHouseDeck2 = new List<StatsCardBase>();
        mHouseDeckDiscard1 = new List<StatsCardBase>();
        mHouseDeckDiscard2 = new List<StatsCardBase>();
        mDestroyedCards = new List<StatsCardBase>();


        // Must stay equal to the count in ResetTutorials and exceed every ETutorial value cast to
        // an index. Otherwise GetTutorialComplete and SetTutorialComplete index past the list.
        int nNumTutorials = 13;

        mTutorials = new List<bool>();
        for (int i = 0; i < nNumTutorials; i++)
        {
            mTutorials.Add(false);
        }
        DiceRolled = new List<Transform>();
    }

    /// <summary>
    /// Forwards the per-frame update only while a game exists, so calling it on the menu does
    /// nothing.
    /// </summary>
    public static void Update()
    {
        if (mpGame != null)
        {
            mpGame.Update();
        }
    }

    /// <summary>
    /// Needs mpGame from CreateGame or LoadGame and a scene holding Object_DiceRoll and the
    /// MessageBox overlay. The dice root is looked up before CGame initialises, and the overlay
    /// only afterwards.
    /// </summary>
    public static void InitialiseGame()
    {
        mpDice = GameObject.Find("Object_DiceRoll").transform;
        mpGame.InitialiseGame(mbLoadGame);
        mpMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
    }

    /// <summary>
    /// Starts a fresh run. The discard piles are emptied and a new CGame is created with the chosen
    /// difficulty and equipment setting. Only after that are the house decks rebuilt from
    /// CStatsManager.AllHouseCards, with no start card and first-deck layout.
    /// </summary>
    public static void CreateGame()
    {
        mbLoadGame = false;
        mHouseDeckDiscard1.Clear();
        mHouseDeckDiscard2.Clear();


        mpGame = new CGame();
        mpGame.CreateGame(meGameDifficulty, mbNewEquipment);

        HouseDecksCreate(CStatsManager.AllHouseCards);
    }

    /// <summary>
    /// Parses dice notation of the form "[rolls x] count d size [+ extra]" and returns what
    /// DiceRoll gives. Example "2x3d6+1": the 'x' split yields 2 rolls and "3d6+1", the 'd' split
    /// yields 3 dice and "6+1", and the '+' split yields extra 1 and size 6. The result is the
    /// better of two 3d6 totals, plus 1. An empty string gives 0.
    /// </summary>
    public static int GetValue(string valueString, bool rollDice = false)
    {
        if (valueString == string.Empty)
        {
            return 0;
        }
        string[] split;
        int iRolls = 1;
        int iDice = 1;
        int iRange = 6;
        int iExtra = 0;

        // A string with no 'd' must be a plain integer, so "4" returns 4, while something like
        // "2x4" reaches int.Parse and throws.
        if (valueString.Split('d').Length == 1)
        {
            return int.Parse(valueString);
        }

        // Each split peels one part off the front or back of valueString, so the x, d and + parts
        // must appear in that order.
        split = valueString.Split('x');
        if (split.Length > 1)
        {
            valueString = split[1];
            iRolls = int.Parse(split[0]);
        }

        // The count before 'd' goes through int.Parse, so "d6" with no count throws rather than
        // falling back to one die.
        split = valueString.Split('d');
        if (split.Length > 1)
        {
            valueString = split[1];
            iDice = int.Parse(split[0]);
        }

        split = valueString.Split('+');
        if (split.Length > 1)
        {
            valueString = split[0];
            iExtra = int.Parse(split[1]);
        }
        // Whatever is left after removing the '+' part is the die size, e.g. "6" from "6+1", or
        // the whole text after 'd' when there is no '+'.
        iRange = int.Parse(valueString);

        return DiceRoll(iRolls, iDice, iRange, iExtra, rollDice);
    }

    /// <summary>
    /// Parses "count d size [+ extra] : target", rolls once and passes when the total reaches the
    /// target. Example "2d6+1:8": target 8, two six-sided dice and extra 1. A roll of 3 and 4 gives
    /// 8, which passes because ties count. An empty string always passes.
    /// </summary>
    public static bool TestChance(string chanceString, bool rollDice = false)
    {
        if (chanceString == string.Empty)
        {
            return true;
        }

        var split = chanceString.Split(':');
        string[] splitDice = null;
        string[] splitNumber = null;

        int nNumber = 0;
        int nDice = 0;
        int nArea = 0;
        int nExtra = 0;
        int nChance = 0;

        // split[1] exists only when the string contains ':', and splitDice[1] only when the part
        // before it contains 'd'; without them the indexing throws. Parts that do not parse fall
        // back to target 0, one die, size 6 and extra 0.
        if (int.TryParse(split[1], out nChance) == false)
        {
            nChance = 0;
        }

        splitDice = split[0].Split('d');

        if (int.TryParse(splitDice[0], out nNumber) == false)
        {
            nNumber = 1;
        }
        if (splitDice[1].Contains("+"))
        {
            splitNumber = splitDice[1].Split('+');
            if (int.TryParse(splitNumber[0], out nDice) == false)
            {
                nDice = 6;
            }
            if (int.TryParse(splitNumber[1], out nExtra) == false)
            {
                nExtra = 0;
            }
        }
        else
        {
            if (int.TryParse(splitDice[1], out nDice) == false)
            {
                nDice = 6;
            }
        }

        // One group only, so there is no best-of; the roll is shown on the dice when rollDice is
        // true.
        int nRetValue = DiceRoll(1, nNumber, nDice, nExtra, rollDice);

        if (nRetValue >= nChance)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Returns the next numCards cards from the top of the current deck. When the deck is short and
    /// the player is still on the first deck, the rest comes from the front of mlOtherDeck: with 3
    /// cards left and 5 asked for, the result is those 3 plus the first 2 of the other deck. On the
    /// second deck there is nothing to top up from, so fewer cards come back.
    /// </summary>
    public static List<StatsCardBase> GetHouseCards(int numCards)
    {
        List<StatsCardBase> retvalue;
        if (numCards > mpGame.mlCurrentDeck.Count)
        {
            if (mpGame.mpPlayer.mbSecondDeck == true)
            {
                // This hands back the live deck list itself rather than a range copy, so any
                // change the caller makes to the result changes mlCurrentDeck.
                retvalue = mpGame.mlCurrentDeck;
            }
            else
            {
                retvalue = new List<StatsCardBase>();
                retvalue.AddRange(mpGame.mlCurrentDeck);
                numCards = numCards - mpGame.mlCurrentDeck.Count;
                // mlOtherDeck must hold at least the shortfall, otherwise GetRange throws.
                retvalue.AddRange(mpGame.mlOtherDeck.GetRange(0, numCards));
            }
        }
        else
        {
            // GetRange builds a new list holding the same card objects, so removing from the
            // result leaves the deck as it was.
            retvalue = mpGame.mlCurrentDeck.GetRange(0, numCards);
        }
        return retvalue;
    }

    /// <summary>
    /// Removes, from the list passed in, every item that has at least one effect whose IType equals
    /// effectType, and returns that same list object. Null input returns null.
    /// </summary>
    public static List<WeaponInfo> RemoveCardsWithEffect(List<WeaponInfo> lCards, string effectType)
    {
        if (lCards == null)
        {
            return null;
        }

        for (int i = 0; i < lCards.Count; i++)
        {
            foreach (CardEffect effect in lCards[i].mpEquipment.CardEffects)
            {
                if (effect.IType == effectType)
                {
                    lCards.RemoveAt(i);
                    // Stepping i back keeps the element that slid into slot i from being skipped,
                    // and the break stops scanning the removed card's effects.
                    i--;
                    break;
                }
            }
        }
        return lCards;
    }
    /// <summary>
    /// Collects usable equipment of card type "Item" that has an effect active at the current time
    /// whose back list names houseCardType or "All". Exhausted or disabled items are skipped first.
    /// </summary>
    public static List<WeaponInfo> GetCardsFromBack(string type, string houseCardType)
    {
        List<WeaponInfo> retVal = new List<WeaponInfo>();

        foreach (WeaponInfo info in mpGame.Equipment)
        {
            // Items are skipped when they have limited uses (Uses above 0) with none left, or when
            // they are disabled for any rounds; an item whose Uses is 0 or less is never skipped
            // for running out.
            if (((info.mpEquipment.Uses > 0) && (info.mnWeaponUses <= 0)) || (info.mnRoundsDisabled) > 0)
            {
                continue;
            }
            if (info.mpEquipment.CardTypes.Find(t => t == "Item") != null) //Means can be used by selected type
            {
                if (houseCardType == string.Empty) //We Don't Have a House Card
                {
                    // With no house card, the first usable item is taken and the break leaves the
                    // whole equipment loop, so the result then holds at most one item.
                    retVal.Add(info);
                    break; //No Need to cpmntinie
                             
                }
                else
                {
                    bool validEffect = false;
                    foreach (CardEffect effect in info.mpEquipment.CardEffects)
                    {

                        if (IsValidEffectTime(effect) == true)
                        {
                            foreach (ImpactTime back in effect.IBacks)
                            {
                                if ((back.Type == "All") ||
                                    (back.Type == houseCardType))
                                {
                                    validEffect = true;
                                    retVal.Add(info);
                                    break; //Have to break escaping types
                                }
                            }
                        }
                        // validEffect carries a match out of the inner back loop so the effect
                        // loop stops too, and each item is added at most once.
                        if (validEffect == true)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Returns the usable equipment whose card types include type, filtered by rules chosen per
    /// type. Unknown type names match nothing, and with no game running the list is empty.
    /// Exhausted or disabled items are skipped exactly as in GetCardsFromBack.
    /// </summary>
    public static List<WeaponInfo> GetCards(string type, string houseCardType, string ability = "", bool ignoreDynamics = false)
    {
        List<WeaponInfo> retVal = new List<WeaponInfo>();
        if (mpGame == null)
        {
            return retVal;
        }

        foreach (WeaponInfo info in mpGame.Equipment)
        {
            if (((info.mpEquipment.Uses > 0) && (info.mnWeaponUses <= 0)) || (info.mnRoundsDisabled) > 0)
            {
                continue;
            }
            if (info.mpEquipment.CardTypes.Find(t => t == type) != null) //Means can be used by selected type
            {
                bool validEffect = false;
                switch (type)
                {
                    // For Item, a house card is required to match: the effect must carry the
                    // requested ability when one is given, fit the time of day, and pass
                    // IsValidEffect for the house type and ability.
                    case ("Item"):
                        if (houseCardType == string.Empty) //We Don't Have a House Card
                        {
                            retVal.Add(info);
                        }
                        else
                        {
                            foreach (CardEffect effect in info.mpEquipment.CardEffects)
                            {
                                if ((ability != string.Empty) && (ability != effect.IAbility))
                                {
                                    continue;
                                }
                                if (IsValidEffectTime(effect) == true)
                                {
                                    if (IsValidEffect(effect, houseCardType, string.Empty, string.Empty, ability) == true)
                                    {
                                        validEffect = true;
                                        retVal.Add(info);
                                        break;
                                    }
                                }
                                if (validEffect == true)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    // TrapTool and MeleeTool ignore the ability argument and take the first effect
                    // that passes IsValidEffect for the house type; IsValidEffect applies the
                    // time-of-day rule itself.
                    case ("TrapTool"):
                        if (houseCardType == string.Empty)
                        {
                            retVal.Add(info);
                        }
                        else
                        {
                            foreach (CardEffect effect in info.mpEquipment.CardEffects)
                            {
                                if (IsValidEffect(effect, houseCardType, string.Empty, string.Empty, string.Empty) == true)
                                {
                                    validEffect = true;
                                    retVal.Add(info);
                                    break;
                                }
                                if (validEffect == true)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case ("MeleeTool"):
                        if (houseCardType == string.Empty)
                        {
                            retVal.Add(info);
                        }
                        else
                        {
                            foreach (CardEffect effect in info.mpEquipment.CardEffects)
                            {
                                if (IsValidEffect(effect, houseCardType, string.Empty, string.Empty, string.Empty) == true)
                                {
                                    validEffect = true;
                                    retVal.Add(info);
                                    break;
                                }
                                if (validEffect == true)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    // Melee and Clear cards are offered whenever they are usable, without looking
                    // at the house card.
                    case ("Melee"):
                        retVal.Add(info);
                        break;
                    case ("Clear"):
                        retVal.Add(info);
                        break;
                    case ("Passive"):
                        if (houseCardType == string.Empty) //We Don't Have a House Card
                        {
                            retVal.Add(info);
                        }
                        else
                        {
                            foreach (CardEffect effect in info.mpEquipment.CardEffects)
                            {
                                // Passive compares against the type of the current house card's
                                // stats rather than houseCardType, so houseCardType only decides
                                // whether the check happens, and mpHouseCard must be set.
                                if (IsValidEffect(effect, mpGame.mpHouseCard.mpStatsCard.Type, string.Empty, string.Empty, "Passive") == true)
                                {
                                    validEffect = true;
                                    retVal.Add(info);
                                    break;
                                }
                                if (validEffect == true)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case ("Ranged"):
                        // Ranged equipment is kept only when its hit value against houseCardType
                        // is above 0. The cast assumes every Ranged card is a StatsWeapon, and an
                        // empty or unknown type scores 0, so nothing is kept.
                        if (GetHitValueFromType(houseCardType, (StatsWeapon)info.mpEquipment) > 0)
                        {
                            retVal.Add(info);
                        }
                        break;
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Maps a house card type to the weapon's hit stat for that enemy; both rat pack types share
    /// HitRat, and any other type is logged and scores 0.
    /// </summary>
    public static int GetHitValueFromType(string monsterType, StatsWeapon weapon)
    {
        switch (monsterType)
        {
            case "ChaosAgent":
                return weapon.HitChaosAgent;
            case "Darkness":
                return weapon.HitDarkness;
            case "Door":
                return weapon.HitDoor;
            case "MeatMachine":
                return weapon.HitMeatMachine;
            case "Mutant":
                return weapon.HitMutant;
            case "RatPack":
            case "ContaminatedRatPack":
                return weapon.HitRat;
            case "Slime":
                return weapon.HitSlime;
            case "Zombie":
                return weapon.HitZombie;
            default:
                Debug.Log("Monster Not Found " + monsterType);
                return 0;
        }
    }

    /// <summary>
    /// Records the ending and unwinds the current call chain with GameEndException, so it never
    /// returns normally; DoAction catches the exception and calls FinishGame, which reads
    /// mExitType.
    /// </summary>
    public static void ExitGame(EEndGameType endType)
    {
        mExitType = endType;
        throw new GameEndException();
    }

    /// <summary>
    /// Ends a run. It shows the end screen and applies the end-of-run bonus and penalties, then
    /// updates best scores and achievements. It reports the ending to stats and leaderboards, saves
    /// the meta data and drops the game. It needs mpGame and leaves it null.
    /// </summary>
    public static void FinishGame()
    {
        EEndGameType exitType = mExitType; //Because Resetting The Game doesn't happen immediately
        PlayerStats player = mpGame.mpPlayer;
        CEndScreen retScreen = CUIManager.GetScreen("EndGame").GetComponent<CEndScreen>();
        retScreen.SetCompetitionState(false);
        CSoundManager.StopMusicAll();
        retScreen.SetEndText(exitType, mpGame.GameScore);

        CUIManager.SetActiveScreen("EndGame", 0.1f, 0.1f, false);
        // Example: on the second deck with GameTime 20 and TimeMultiplier 5 the bonus starts at
        // 100. WoundsMax 10 and Wounds 7 at WoundMultiplier 10 take off 30, Poison 2 at
        // VenomMultiplier 5 takes off 10, and Radiation 1 takes off another 10, also at
        // WoundMultiplier. That adds 50 to both GameScore and HardScore. On the first deck only
        // the penalties apply.
        int TimeBonus = 0;
        if (player.mbSecondDeck == true)
        {
            TimeBonus += ((mpGame.GameTime * CStatsManager.Stats.TimeMultiplier));
        }

        TimeBonus -= (player.mnWoundsMax - player.mnWounds) * CStatsManager.Stats.WoundMultiplier;
        TimeBonus -= player.mnPoison * CStatsManager.Stats.VenomMultiplier;
        TimeBonus -= player.mnRadiation * CStatsManager.Stats.WoundMultiplier;

        mpGame.GameScore += TimeBonus;
        mpGame.HardScore += TimeBonus;

        // Both scores are clamped at 0, so penalties can lower a score but never report a negative
        // one.
        if (mpGame.GameScore < 0)
        {
            mpGame.GameScore = 0;
        }
        if (mpGame.HardScore < 0)
        {
            mpGame.HardScore = 0;
        }

        int nScore = mpGame.GameScore;
        string difficultyStat = string.Empty;
        // Only these three difficulties update a stored best score. Achievements fire only on a
        // win, and GD_Classic also posts HardScore to its own leaderboard.
        switch (mpGame.mpPlayer.meDifficulty)
        {
            case (EGameDifficulty.GD_Easy):
                if (mExitType == EEndGameType.win)
                {
                    CAchievementManager.AchievementCallback("ACHIEVEMENT_WIN_EASY", 1);
                }
                if (nScore > CGameManager.mnEasyScore)
                {
                    CGameManager.mnEasyScore = nScore;
                }
                break;
            case (EGameDifficulty.GD_Medium):
                if (mExitType == EEndGameType.win)
                {
                    CAchievementManager.AchievementCallback("ACHIEVEMENT_WIN_MEDIUM", 1);
                }
                if (nScore > CGameManager.mnMediumScore)
                {
                    CGameManager.mnMediumScore = nScore;
                }
                break;
            case (EGameDifficulty.GD_Classic):
                if (mExitType == EEndGameType.win)
                {
                    CAchievementManager.AchievementCallback("ACHIEVEMENT_WIN_HARD", 1);
                }
                if (nScore > CGameManager.mnHardScore)
                {
                    CGameManager.mnHardScore = nScore;
                }
                //Save Hard High Scores
                CLeaderManager.AddScore("Chainsaw Warrior Score - Iron", mpGame.HardScore);
                break;
        }

        // Read before the stat update so the StatsStored callback can compare against it and tell
        // whether this ending type was counted for the first time.
        oldCompletion = GetCompletedEndings();
        //Send updated Stats 
        CWStats.instance.SteamStatsDelta("stat_ending_" + mExitType, 1, StatsStored);

        // The leaderboard name is the difficulty's enum name, and the score sent is the clamped
        // GameScore.
        CLeaderManager.AddScore(mpGame.mpPlayer.meDifficulty.ToString(), nScore); //Send The Highscores to Steam

        // Meta data is written while the new best scores are set and before the game is cleared,
        // so they persist across sessions.
        SaveMetaData();
        mpGame.ClearGameplay();
        mpGame = null;
        //Special Case Just Reset DiceRoll List
        DiceRolled.Clear();
        
    }

    /// <summary>
    /// Number of ending types seen before the latest stat update; set in FinishGame and raised in
    /// StatsStored.
    /// </summary>
    static int oldCompletion = 0;
    /// <summary>
    /// Called once stats are stored. If the number of ending types with a nonzero stat has grown
    /// since FinishGame, stat_endings_seen goes up by one. Example: 3 before and 4 after gives one
    /// increment and stores 4, while repeating an ending already seen leaves the count equal and
    /// adds nothing.
    /// </summary>
    public static void StatsStored(CallbackStructures.UserStatsStored s)
    {
        int newCompletion = GetCompletedEndings();
        Debug.Log(oldCompletion + " " + newCompletion);

        if ((newCompletion - oldCompletion) > 0)
        {
            oldCompletion = newCompletion;
            CWStats.instance.SteamStatsDelta("stat_endings_seen", 1);

        }
    }

    /// <summary>
    /// Abandons the run without scoring or saving meta data, drops the game and returns to the menu
    /// scene; mpGame must be set.
    /// </summary>
    public static void QuitGame()
    {
        mpGame.ClearGameplay();
        mpGame = null;
        //Special Case For Time Being Reset The DiceRolls
        DiceRolled.Clear();
        CSceneManager.EnterMenuScene(true);
    }

    /// <summary>
    /// A time scale of 0 freezes everything driven by scaled time, and 1 restores normal speed.
    /// </summary>
    public static void SetPaused(bool isPaused)
    {
        if (isPaused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Builds the two house decks from pCards and empties that list. The card Darkness01 is pulled
    /// out first and later placed inside deck 2. pStartCard, when given, goes on top of the deck
    /// being built (deck 2 for a second-deck load, deck 1 otherwise), so a loaded game resumes on
    /// its saved card.
    /// </summary>
    public static void HouseDecksCreate(List<StatsCardBase> pCards, StatsCardBase pStartCard = null, bool secondDeck = false)
    {
        mHouseDeck1.Clear();
        mHouseDeck2.Clear();

        StatsCardBase darknessCard = pCards.Find(c => c.Identifier == "Darkness01");
        pCards.Remove(darknessCard);

        if (secondDeck == true)
        {
            int randomCard;
            // Second-deck layout: every card is shuffled into deck 2 and deck 1 stays empty.
            while (pCards.Count > 0)
            {
                randomCard = UnityEngine.Random.Range(0, pCards.Count);
                mHouseDeck2.Add(pCards[randomCard]);
                pCards.RemoveAt(randomCard);
            }
            if (pStartCard != null)
            {
                mHouseDeck2.Insert(0, pStartCard);
            }
            
        }
        else
        {
            int randomCard;
            while (pCards.Count > 0)
            {
                randomCard = UnityEngine.Random.Range(0, pCards.Count);
                // Cards drawn while more than 53 remain go to deck 1, and the last 53 drawn go to
                // deck 2. For example, 100 cards split into 47 and 53, while 53 or fewer cards all
                // land in deck 2.
                if (pCards.Count > 53)
                {
                    mHouseDeck1.Add(pCards[randomCard]);
                }
                else
                {
                    mHouseDeck2.Add(pCards[randomCard]);
                }
                pCards.RemoveAt(randomCard);
            }

            if (pStartCard != null)
            {
                mHouseDeck1.Insert(0, pStartCard);
            }
        }
        // The darkness card never goes on top. With one card in deck 2 it goes after that card.
        // Otherwise NGUITools.RandomRange(1, Count - 1), which includes both ends, places it
        // anywhere from second position to just before the last card; with 53 cards that is index
        // 1 to 52.
        if (darknessCard != null)
        {
            if (mHouseDeck2.Count == 1)
            {
                mHouseDeck2.Insert(1, darknessCard);
            }
            else
            {
                mHouseDeck2.Insert(NGUITools.RandomRange(1, mHouseDeck2.Count - 1), darknessCard);
            }
        }
    }

    /// <summary>
    /// Shuffles in place by copying the cards, clearing the list and refilling it with random
    /// picks. The list object stays the same, so every other reference to it sees the new order.
    /// Random.Range excludes its upper bound, so each pick is a valid index.
    /// </summary>
    public static void HouseDeckReshuffle(ref List<StatsCardBase> currentDeck)
    {
        int randomCard;
        List<StatsCardBase> tempList = new List<StatsCardBase>(currentDeck);
        currentDeck.Clear();
        while (tempList.Count > 0)
        {
            randomCard = UnityEngine.Random.Range(0, tempList.Count);
            currentDeck.Add(tempList[randomCard]);
            tempList.RemoveAt(randomCard);
        }
    }

    /// <summary>
    /// Appends the cards to the game's equipment as they are, with no duplicate check.
    /// </summary>
    public static void AddEquipment(List<WeaponInfo> equipmentCards)
    {
        mpGame.Equipment.AddRange(equipmentCards);
    }

    /// <summary>
    /// Turns a player action into state changes on the current game. Everything runs inside the
    /// try, so any exception, including GameEndException thrown by ExitGame from a called method,
    /// ends the run through FinishGame.
    /// </summary>
    public static void DoAction(EActionType eAction)
    {
        try
        {
            switch (eAction)
            {

                case (EActionType.AT_Melee):
                    mpGame.GameState = EGameState.GS_Melee;
                    break;
                case (EActionType.AT_Ranged):
                    mpGame.GameState = EGameState.GS_Ranged;
                    break;
                case (EActionType.AT_Lucky):
                    mpGame.GameState = EGameState.GS_LuckyShot;
                    break;
                case (EActionType.AT_TrapTool):
                    mpGame.GameState = EGameState.GS_TrapTool;
                    break;
                case (EActionType.AT_MeleeTool):
                    mpGame.GameState = EGameState.GS_MeleeTool;
                    break;
                case (EActionType.AT_Item):
                    mpGame.GameState = EGameState.GS_Item;
                    break;
                case (EActionType.AT_CATS):
                    // CATS sets only the target state, not GameState, so the move to GS_EndCard
                    // waits for whatever reads meTargetState.
                    mpGame.meTargetState = EGameState.GS_EndCard;
                    break;
                case (EActionType.AT_Escape):
                    mpGame.GameState = EGameState.GS_Escape;
                    break;
                case (EActionType.AT_Hide):
                    mpGame.GameState = EGameState.GS_Hide;
                    break;
                case (EActionType.AT_Climb):
                    // The announcement differs by whether the house card has an empty name. During
                    // pre-action the card is also flipped and BypassRounds cleared, and in every
                    // state the combat card is destroyed.
                    if (mpGame.mpHouseCard.mpStatsCard.Name == string.Empty)
                    {
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ClimbingUse", CLocalisationManager.ETextType.EAllText));
                    }
                    else //General House Card
                    {
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ClimbingUseGeneral", CLocalisationManager.ETextType.EAllText));
                    }
                    if (mpGame.GameState == EGameState.GS_PreAction)
                    {
                        mpGame.FlipCard();
                        mpGame.BypassRounds = 0; //Climb Rounds So you don't Have to
                    }
                    mpGame.DestroyCombatCard();
                    break;
                case (EActionType.AT_Continue):
                case (EActionType.AT_Retrace):
                    mpGame.ContinueCard();
                    break;
                // Without an AutoExit item, ExitRounds becomes 2d6 - 1 and the message shows the
                // full 2d6 value as a card count. Example: 2d6 of 7 gives ExitRounds 6; each
                // AT_EndTurn lowers it by one, and the seventh reaches -1 and pays out the exit
                // reward.
                case (EActionType.AT_ExitBuilding):
                    WeaponInfo exitCard = mpGame.Equipment.Find(e => e.mpEquipment.CardEffects.Find(f => f.IType == "AutoExit") != null);
                    if (exitCard == null)
                    {
                        mpGame.ExitRounds = CGameManager.GetValue("2d6") - 1;
                        mpGame.DestroyCurrentCard();
                        mpGame.ResetAllDice();
                        mpGame.GameState = EGameState.GS_SetCard;
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeBuildingStart", CLocalisationManager.ETextType.EAllText).Replace("%cards", (mpGame.ExitRounds + 1).ToString()));
                    }
                    else
                    {
                        // With an AutoExit item ExitRounds is 0, so the recursive end turn lowers
                        // it to -1 and pays the exit reward at once.
                        mpGame.ExitRounds = 0;
                        DoAction(EActionType.AT_EndTurn);
                    }
                    break;
                case (EActionType.AT_StartReflex):
                    mpGame.GameState = EGameState.GS_AttackReflex;
                    break;
                case (EActionType.AT_StartMarksman):
                case (EActionType.AT_AutoMarksman):
                    mpGame.GameState = EGameState.GS_AttackMarksman;
                    break;
                case (EActionType.AT_StartLucky):
                    mpGame.GameState = EGameState.GS_AttackLucky;
                    break;
                case (EActionType.AT_StartMelee):
                case (EActionType.AT_AutoMelee):
                    mpGame.GameState = EGameState.GS_AttackMelee;
                    break;
                // Waiting spends one time unit. The null check guards the later steps for the case
                // where mpGame no longer holds a game after ReduceTime. A wandering zombie turns
                // on ranged attacks and moves to the response state; otherwise only the action
                // buttons are refreshed.
                case (EActionType.AT_Wait):
                    mpGame.ReduceTime(1);
                    if (mpGame != null)
                    {
                        if (mpGame.WanderingZombie() == true)
                        {
                            mpGame.mbRangedAvailable = true;
                            mpGame.AddWanderingZombie();
                            mpGame.GameState = EGameState.GS_Responce;
                        }
                        else
                        {
                            mpGame.SetActionButtons();
                        }
                    }

                    break;
                case (EActionType.AT_DumpItem):
                    mpGame.GameState = EGameState.GS_DumpItem;
                    break;
                case (EActionType.AT_DumpRefil):
                    mpGame.GameState = EGameState.GS_DumpRefil;
                    break;
                case (EActionType.AT_ExitClip):
                    mpGame.GameState = EGameState.GS_ExitSpare;
                    break;
                case (EActionType.AT_ExitRefill):
                    mpGame.GameState = EGameState.GS_ExitRefill;
                    break;
                case (EActionType.AT_DumpClip):
                    mpGame.GameState = EGameState.GS_DumpSpare;
                    break;
                case (EActionType.AT_ReloadWeapon):
                    mpGame.GameState = EGameState.GS_RestReload;
                    break;
                // Opens equipment selection listing every usable Clear card, with GS_EndCard as
                // the state to move to afterwards.
                case (EActionType.AT_ClearItem):
                    CEquipmentSelectionScreen selectionScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                    selectionScreen.SetOptions(false, true, true,true, false, EGameState.GS_EndCard);
                    selectionScreen.CardSelect(CGameManager.GetCards("Clear", string.Empty));
                    selectionScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_CATS", CLocalisationManager.ETextType.EAllText);
                    CUIManager.SetActiveScreen("EquipmentSelection");
                    break;
                // Every end turn destroys the current card and resets the dice. ExitRounds of -1
                // means no building exit is running, so the countdown is skipped.
                case (EActionType.AT_EndTurn):
                    mpGame.DestroyCurrentCard();
                    mpGame.ResetAllDice();
                    
                    if (mpGame.ExitRounds >= 0) //Minus Them
                    {
                        mpGame.ExitRounds--;
                        // Exit reward: wounds rise by 1d6, equipment points by 1d6 - 1 (0 to 5),
                        // and GameTime drops by twice a third 1d6. A laser lance is added, or the
                        // one held is refilled to full uses. Then the discard pile is merged back
                        // into the current deck and reshuffled.
                        if (mpGame.ExitRounds < 0) //Just Finished
                        {
                            mpGame.BypassRounds = 0;
                            mpGame.ExitRounds = -1;
                            mpGame.SetCard();
                            //Teh Exit Code Legend!!!!!!!
                            int Wounds = CGameManager.DiceRoll(1, 1, 6, 0);
                            int Points = CGameManager.DiceRoll(1, 1, 6, 0) - 1;
                            int timeWon = CGameManager.DiceRoll(1, 1, 6, 0);
                            mpGame.Wounds += Wounds;
                            mpGame.EquipmentPoints += Points;
                            mpGame.GameTime -= (timeWon*2);
                            //Check For A Laser Lance
                            WeaponInfo laserLance = mpGame.Equipment.Find(e => e.mpEquipment.Name == "Item_LaserLance_Name");
                            if (laserLance == null)
                            {
                                StatsEquipmentBase laserLanceStats = CStatsManager.GetEquipment.Find(e => e.Name == "Item_LaserLance_Name");
                                mpGame.Equipment.Add(new WeaponInfo(laserLanceStats));
                            }
                            else//Player gets another one
                            {
                                laserLance.mnWeaponUses = laserLance.mpEquipment.Uses;
                            }
                            CEquipmentScreen equipmentScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                            equipmentScreen.ClearSelection();
                            string equipmentWinText = CLocalisationManager.GetText("Announcement_EscapeBuildingEnd", CLocalisationManager.ETextType.EAllText);
                            equipmentWinText = equipmentWinText.Replace("%wounds", Wounds.ToString());
                            equipmentWinText = equipmentWinText.Replace("%points", Points.ToString());
                            equipmentWinText = equipmentWinText.Replace("%minutes", timeWon.ToString());
                            CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>().SetText(equipmentWinText);

                            mpGame.GameState = EGameState.GS_ExitBuilding;
                            
                            mpGame.mlCurrentDeck.AddRange(mpGame.mlCurrentDiscard);
                            CGameManager.HouseDeckReshuffle(ref mpGame.mlCurrentDeck);
                            mpGame.mlCurrentDiscard.Clear();
                            // This break leaves the switch, so GS_SetCard below is never set and
                            // the state stays GS_ExitBuilding.
                            break; //Exit Away
                        }
                    }
                    mpGame.GameState = EGameState.GS_SetCard;
                    break;
                case (EActionType.AT_Bypass):
                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_BypassCard", CLocalisationManager.ETextType.EAllText));
                    mpGame.FlipCard();
                    mpGame.GameState = EGameState.GS_EndCard;
                    break;
                case (EActionType.AT_StatRoll):
                    mpGame.GameState = EGameState.GS_StatRolls;
                    break;
                case (EActionType.AT_RollEnd):
                    mpGame.GameState = EGameState.GS_StatStart;
                    break;
                // Both equipment actions share one screen set-up. StatEquipment leads to
                // GS_InitEnd with GS_None as the screen's target, while GameEquipment leads to
                // GS_EnterBuilding and targets it again.
                case (EActionType.AT_StatEquipment):
                case (EActionType.AT_GameEquipment):
                    if (eAction == EActionType.AT_StatEquipment)
                    {
                        mpGame.GameState = EGameState.GS_InitEnd;
                    }
                    else
                    {
                        mpGame.GameState = EGameState.GS_EnterBuilding;
                    }


                    CEquipmentScreen screen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                    
                    List<string> codes = new List<string>();
                    codes.Add("H");
                    codes.Add("G");
                    codes.Add("W");
                    codes.Add("D");
                    codes.Add("C");
                    codes.Add("S");

                    CUIManager.SetActiveScreen("Equipment");
                    screen.SetAllowedCodes(codes);

                    if (eAction == EActionType.AT_StatEquipment)
                    {
                        screen.SetOptions(false, true, false, EGameState.GS_None);
                    }
                    else
                    {
                        screen.SetOptions(false, true, true, EGameState.GS_EnterBuilding);
                    }
                    // Back is turned off and no selection is required, so the screen can be
                    // confirmed with nothing chosen.
                    screen.ConfirmEnable = true;
                    screen.BackEnable = false;
                    screen.RequireSelection = false;
                    break;
                case (EActionType.AT_InitEnd):
                    mpGame.GameState = EGameState.GS_TutorialInit;
                    break;
                // Closing a tutorial turns off the highlight and hides the box. The equipment
                // button glow goes off once T_Start4 is complete, and the card message is
                // refreshed when in combat. The game then resumes the target state stored earlier.
                case (EActionType.AT_TutorialConfirm):
                    CMessageBoxOverlay boxScreen = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                    boxScreen.SetHighlightState(false);
                    ShowTutorialBox(null,true);
                    if (CGameManager.GetTutorialComplete(ETutorial.T_Start4) == true)
                    {
                        mpGame.mpUIScreen.transform.FindChild("GUILayer/Anchor - TopRight/Button_Equipment/Glow").gameObject.SetActive(false);
                    }
                    if (mpGame.mpCurrentCombat != null)
                    {
                        mpGame.SetCardMessage();
                    }
                    mpGame.GameState = mpGame.meTargetState;
                    break;
                // A single enemy is selected at once, assigning the field meGameState directly
                // rather than the GameState property used elsewhere. With several enemies the card
                // select screen opens, and meTargetState is set to GS_Responce for after the
                // choice.
                case (EActionType.AT_SelectEnemy):
                    mpGame.ResetAllDice();
                    if (mpGame.mlCurrentCombat.Count == 1)
                    {
                        mpGame.mpCurrentCombat = mpGame.mlCurrentCombat[0];
                        mpGame.meGameState = EGameState.GS_SelectEnemy;
                    }
                    else
                    {
                        CCardSelectScreen cardSelectScreen = CUIManager.GetScreen("CardSelect").GetComponent<CCardSelectScreen>();
                        cardSelectScreen.CardSelect(mpGame.mlCurrentCombat);
                        cardSelectScreen.SetOptions(false, true, true, EGameState.GS_None);
                        mpGame.meTargetState = EGameState.GS_Responce;
                        cardSelectScreen.SetText(CLocalisationManager.GetText("EquipmentSelect_EnemyCardTitle", CLocalisationManager.ETextType.EAllText), CLocalisationManager.GetText("EquipmentSelect_EnemyCardText", CLocalisationManager.ETextType.EAllText));
                        CUIManager.SetActiveScreen("CardSelect", 0.5f, 0.5f, false);
                    }
                    break;
            }
        }
        catch (Exception e)
        {
            // Any exception reaching here ends the run, and FinishGame uses whichever ending
            // ExitGame last stored in mExitType.
            Debug.Log("Exiting From Catch " + e);
            FinishGame();
        }
    }

    /// <summary>
    /// Localisation keys for action labels. Several keys repeat, so different entries can share one
    /// label, and the trailing comments name some of the entries.
    /// </summary>
    public static string[] mActionNameLookup = {
                                      "PlayerAction_Shoot",
                                      "PlayerAction_HtH",
                                      "PlayerAction_MeleeTool",
                                      "PlayerAction_LuckyShot",
                                      "PlayerAction_TrapTool",
                                      "PlayerAction_UseItem",
                                      "PlayerAction_UseItem",
                                      "PlayerAction_TakeItem", //Character Item Found
		                              "PlayerAction_TakeClip",
                                      "PlayerAction_TakeRefill",
                                      "PlayerAction_TakeClip",
                                      "PlayerAction_TakeRefill", //Spare Clip Found
                                      "PlayerAction_EndTurn",
                                      "PlayerAction_Escape",
                                      "PlayerAction_Hide",
                                      "PlayerAction_Climb",
                                      "PlayerAction_Continue",
                                      "PlayerAction_Retrace",
                                      "PlayerAction_Roll",
                                      "PlayerAction_Roll",
                                      "PlayerAction_Next",
                                      "PlayerAction_Roll",
                                      "PlayerAction_Next", //Stat Start
                                      "PlayerAction_Roll",
                                      "PlayerAction_UseItem", //AT_ClearItem
                                      "PlayerAction_Reload",
                                      "PlayerAction_Wait",
                                      "PlayerAction_EndTurn", //AT_ExitClip
                                      "PlayerAction_Bypass",
                                      "PlayerAction_Roll", //AT_ExitRefill
                                      "PlayerAction_Confirm", //AT_StatRoll
                                      "Equipment_XML_1",//AT_StatEquipment
                                      "PlayerAction_Equipment", //"AT_GameEquipment"
                                      "PlayerAction_Finish", //LastRoll
                                      "PlayerAction_Accept", //Combat Card Effect
                                      "PlayerAction_EscapeBuilding",
                                      "PlayerAction_Accept",
                                      "PlayerAction_Equipment",
                                  };

    /// <summary>
    /// Spawns an effect prefab from Resources/Prefabs/Effects by name, only while a game exists.
    /// The clock and equipment effects are parented to the 2D camera at its origin, mark the
    /// animation unfinished until AnimationEnd runs, and play their child animation named prefab
    /// name plus _Ani.
    /// </summary>
    public static void InstantiateEffect(string prefabName)
    {
        if (mpGame != null)
        {
            switch (prefabName)
            {
                case ("FX_Clock"):
                case ("FX_Equipment"):
                    mpGame.mbAnimationEnded = false;
                    GameObject tempObject = GameObject.Instantiate(Resources.Load("Prefabs/Effects/" + prefabName)) as GameObject;
                    tempObject.transform.parent = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").transform;
                    tempObject.transform.localPosition = Vector3.zero;
                    tempObject.transform.localScale = Vector3.one;
                    tempObject.transform.FindChild(prefabName + "_Ani").animation.Play();
                    break;
                // These two are placed under the UI root at depth -750 and leave mbAnimationEnded
                // untouched.
                case ("FX_GeigerCounter"):
                case ("FX_Threat"):
                    tempObject = GameObject.Instantiate(Resources.Load("Prefabs/Effects/" + prefabName)) as GameObject;
                    tempObject.transform.parent = GameObject.Find("UI Root (2D)").transform;
                    tempObject.transform.localPosition = new Vector3(0, 0, -750);
                    tempObject.transform.localScale = Vector3.one;
                    break;


                // Any other name clears the animation flag and is spawned at the prefab's own
                // transform; a prefab that fails to load is only logged.
                default:
                    mpGame.mbAnimationEnded = false;
                    var newEffect = Resources.Load("Prefabs/Effects/" + prefabName) as GameObject;
                    if (newEffect == null)
                        Debug.Log("Effect Error: " + prefabName);
                    else
                        GameObject.Instantiate(newEffect);
                    break;
            }
        }
    }

    /// <summary>
    /// Rolls numRolls groups of numDice dice, keeps the highest group total and adds extra once.
    /// Example DiceRoll(2, 2, 6, 1): groups of 3+4 = 7 and 5+6 = 11 give 11 + 1 = 12, while
    /// numRolls 0 returns only extra. Each die comes from NGUITools.RandomRange(1, diceSize), which
    /// includes both ends.
    /// </summary>
    public static int DiceRoll(int numRolls, int numDice, int diceSize, int extra, bool rollDice = false)
    {
        int dieValue = 0;
        int currentRoll = 0;
        int totalValue = 0;
        for (int i = 0; i < numRolls; i++)
        {
            currentRoll = 0;
            for (int d = 0; d < numDice; d++)
            {
                dieValue = NGUITools.RandomRange(1, diceSize);
                currentRoll += dieValue;
                // When shown, each die goes to roller Dice_Roller_(i + d + 1), so a single group
                // of two dice uses rollers 1 and 2; mpDice and mpGame must exist. The timer gets
                // its full length for animated dice and 0.5 when animation is off.
                if (rollDice == true)
                {
                    if (mbDiceEnabled == true)
                    {
                        mpDice.FindChild("Dice_Roller_" + (i + d + 1).ToString()).GetComponent<DiceRoller>().SetDice(dieValue, true);
                        mpGame.mfTimer = mpGame.mfTimerMax;
                    }
                    else
                    {
                        mpDice.FindChild("Dice_Roller_" + (i + d + 1).ToString()).GetComponent<DiceRoller>().SetDice(dieValue, false);
                        mpGame.mfTimer = 0.5f;
                    }
                }

            }
            if (currentRoll > totalValue)
            {
                totalValue = currentRoll;
            }
        }
        totalValue += extra;
        return totalValue;
    }

    /// <summary>
    /// Uses the same best-of scheme as DiceRoll but always announces and shows the roll. Only the
    /// first two dice of each group appear, on rollers 5 and 6, so the rollers DiceRoll uses for
    /// one or two dice are left alone.
    /// </summary>
    public static int EnemyDiceRoll(int numRolls, int numDice, int diceSize, int extra)
    {
        int dieValue = 0;
        int currentRoll = 0;
        int totalValue = 0;

        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_CombatRollStart", CLocalisationManager.ETextType.EAllText));
        for (int i = 0; i < numRolls; i++)
        {
            currentRoll = 0;
            for (int d = 0; d < numDice; d++)
            {
                dieValue = NGUITools.RandomRange(1, diceSize);
                currentRoll += dieValue;
                if (d < 2) //ONly Do two dice
                {
                    if (mbDiceEnabled == true)
                    {
                        mpDice.FindChild("Dice_Roller_" + (d + 5).ToString()).GetComponent<DiceRoller>().SetDice(dieValue, true);
                        mpGame.mfTimer = mpGame.mfTimerMax;
                    }
                    else
                    {
                        mpDice.FindChild("Dice_Roller_" + (d + 5).ToString()).GetComponent<DiceRoller>().SetDice(dieValue, false);
                        mpGame.mfTimer = 0.5f;
                    }
                }
            }
            if (currentRoll > totalValue)
            {
                totalValue = currentRoll;
            }
        }
        totalValue += extra;
        return totalValue;
    }

    /// <summary>
    /// Rolls and shows 2d6 and passes at or below the target: target 7 passes on 7 and fails on 8.
    /// With the default target of 0 it can never pass, since the lowest roll is 2.
    /// </summary>
    public static bool ReflexTest(int reflexTarget = 0)
    {
        int diceRoll = CGameManager.DiceRoll(1, 2, 6, 0, true);
        Debug.Log("Reflex Test - Roll " + diceRoll + "  vs " + reflexTarget);

        if (diceRoll <= reflexTarget)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Passes when 2d6 plus marksman reaches the creature's reflexes. With marksman 3 and reflexes
    /// 10, a roll of 7 makes exactly 10 and hits.
    /// </summary>
    public static bool ShootTest(int marksman, int creatureReflexes, bool bRollDice = false)
    {
        int diceRoll = CGameManager.DiceRoll(1, 2, 6, 0, bRollDice);
        Debug.Log("Marksman Test - Roll " + (diceRoll + marksman) + " (" + marksman + ") vs " + creatureReflexes);
        if ((diceRoll + marksman) >= creatureReflexes)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Hiding works only on a 6 of one shown die, a chance of 1 in 6.
    /// </summary>
    public static bool HideSuccess()
    {
        int diceRoll = CGameManager.DiceRoll(1, 1, 6, 0, true);
        if (diceRoll == 6)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rolls and shows one die; escape needs at least 2 against Zombie, 3 against either rat pack,
    /// 4 against ChaosAgent, 5 against Slime or Mutant and 6 against MeatMachine. The threshold is
    /// written once in the message switch and again in the test switch, so both must stay in step.
    /// Other types get no message, are logged and fail.
    /// </summary>
    public static bool HasEscaped(StatsEnemy enemyCard)
    {
        int diceRoll = CGameManager.DiceRoll(1, 1, 6, 0, true);
        switch (enemyCard.Type)
        {
            case ("Zombie"):
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "2"));
                break;
            case ("RatPack"):
            case ("ContaminatedRatPack"):
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "3"));
                break;
            case ("ChaosAgent"):
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "4"));
                break;
            case ("Slime"):
            case ("Mutant"):
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "5"));
                break;
            case ("MeatMachine"):
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "6"));
                break;
        }
        switch (enemyCard.Type)
        {
            case ("Zombie"):
                if (diceRoll >= 2)
                {
                    return true;
                }
                break;
            case ("RatPack"):
            case ("ContaminatedRatPack"):
                if (diceRoll >= 3)
                {
                    return true;
                }
                break;
            case ("ChaosAgent"):
                if (diceRoll >= 4)
                {
                    return true;
                }
                break;
            case ("Slime"):
            case ("Mutant"):
                if (diceRoll >= 5)
                {
                    return true;
                }
                break;
            case ("MeatMachine"):
                if (diceRoll >= 6)
                {
                    return true;
                }
                break;
            default:
                Debug.Log("Escape: Monster not found " + enemyCard.Type);
                break;
        }
        return false;
    }

    /// <summary>
    /// Sets the item the game treats as selected.
    /// </summary>
    public static void SetCurrentEquipment(WeaponInfo equipment)
    {
        mpGame.mpCurrentItem = equipment;
    }

    /// <summary>
    /// Sets the card the game treats as the current combat target.
    /// </summary>
    public static void SetCurrentCombat(StatsCardBase enemy)
    {
        mpGame.mpCurrentCombat = enemy;
    }

    /// <summary>
    /// Rolls 2d6 on an extra-effects table, then deals noWounds to the current combat card through
    /// DeltDamage and returns its result. A roll of 2 cancels the damage and 11 adds one wound; the
    /// other rows change modifiers or block escape and lucky shots. extraValue tells DeltDamage
    /// which row came up, with 5 and 6 both reported as "5".
    /// </summary>
    public static bool ExtraWoundsTest(int noWounds)
    {
        int diceRoll1 = NGUITools.RandomRange(1, 6);
        int diceRoll2 = NGUITools.RandomRange(1, 6);
        int actualValue = diceRoll1 + diceRoll2;
        string extraValue = string.Empty;
        // Without a game nothing is dealt and the test reports false, even though the dice were
        // already rolled.
        if (mpGame == null)
        {
            return false;
        }

        switch (actualValue)
        {
            case (2):
                noWounds = 0;
                Debug.Log("Extra Wounds Case 2:- No Wounds Caused");
                extraValue = "2";
                break;
            case (3):
                mpGame.HtHModifier += 2;
                Debug.Log("Extra Wounds Case 3:- HtH Modifier " + mpGame.mnHtHModifier);
                extraValue = "3";
                break;
            case (4):
                // The lucky modifier is set to 1 rather than raised, so repeated results of 4 do
                // not stack.
                mpGame.mnLuckyModifier = 1;
                Debug.Log("Extra Wounds Case 3:- Lucky Modifier " + mpGame.mnLuckyModifier);
                extraValue = "4";
                break;
            case (5):
            case (6):
                Debug.Log("Extra Wounds Case 5 or 6:Nothing Extra Happens!");
                extraValue = "5";
                break;
            case (7):
                // Rolls of 7 to 10 all block escape for the next 2 rounds through
                // mnRoundsEscapeDisabled.
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 7: No Escape");
                extraValue = "7";
                break;
            case (8):
                mpGame.HtHModifier--;
                mpGame.mbLuckyAvailable = false;
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 8:- HtH Modifier " + mpGame.mnHtHModifier + " No Escape or LuckyShot");
                extraValue = "8";
                break;
            case (9):
                mpGame.HtHModifier -= 2;
                mpGame.mbLuckyAvailable = false;
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 9:- HtH Modifier " + mpGame.mnHtHModifier + " No Escape or LuckyShot");
                extraValue = "9";
                break;
            case (10):
                mpGame.HtHModifier -= 3;
                mpGame.mbLuckyAvailable = false;
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 10:- HtH Modifier " + mpGame.mnHtHModifier + " No Escape or LuckyShot");
                extraValue = "10";
                break;
            case (11):
                noWounds++;
                mpGame.mbLuckyAvailable = false;
                Debug.Log("Extra Wounds Case 11:- Wounds " + noWounds);
                extraValue = "11";
                break;
            case (12):
                mpGame.Marksman--;
                mpGame.mbLuckyAvailable = false;
                Debug.Log("Extra Wounds Case 12:- Minus Marksminship " + mpGame.mpPlayer.mnMarksman);
                extraValue = "12";
                break;
        }
        // mpCurrentCombat must be set. noWounds is this method's own copy, so the table's changes
        // to it affect only this damage call.
        if (mpGame.DeltDamage(noWounds, mpGame.mpCurrentCombat.Class, mpGame.mpCurrentCombat.Type, extraValue))
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Collects every effect, from every item CanUseItem allows, that passes IsValidEffect with the
    /// given filters; one item can add several effects.
    /// </summary>
    public static List<CardEffect> GetValidEffects(List<WeaponInfo> equipment, string houseType, string effectStat, string effectType, string effectAbility)
    {
        List<CardEffect> retValue = new List<CardEffect>();
        foreach (WeaponInfo item in mpGame.Equipment)
        {
            if (mpGame.CanUseItem(item) == false)
            {
                continue;
            }

            foreach (CardEffect iEffect in item.mpEquipment.CardEffects)
            {
                if (CGameManager.IsValidEffect(iEffect, houseType, effectStat, effectType, effectAbility) == true)
                {
                    retValue.Add(iEffect);
                }
            }
        }
        return retValue;
    }
    /// <summary>
    /// Time is split at 60: Night effects are rejected when GameTime is above 60 and Day effects
    /// when it is 60 or below, while any other ITime is always valid. At GameTime 60 a Day effect
    /// fails and a Night effect passes.
    /// </summary>
    public static bool IsValidEffectTime(CardEffect equipEffect)
    {
        if (((equipEffect.ITime == "Night") && (mpGame.GameTime > 60)) ||
            ((equipEffect.ITime == "Day") && (mpGame.GameTime <= 60)))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// An empty filter argument means no filter, and a given stat, type or ability must match
    /// exactly. With a house type, the effect must list it among its enemies, have a trap of that
    /// type, or have a back of that type or All; otherwise it fails. Null lists are skipped, so an
    /// effect with a house type and none of the three lists fails.
    /// </summary>
    public static bool IsValidEffect(CardEffect equipEffect, string houseType = "", string stat = "", string type = "", string ability = "")
    {
        if (equipEffect == null)
        {
            return false;
        }

        // Applies the same time-of-day rule as IsValidEffectTime.
        if (((equipEffect.ITime == "Night") && (mpGame.GameTime > 60)) ||
           ((equipEffect.ITime == "Day") && (mpGame.GameTime <= 60)))
        {
            return false;
        }

        if (stat != string.Empty)
        {
            if (equipEffect.IStat != stat)
            {
                return false;
            }
        }

        if (type != string.Empty)
        {
            if (equipEffect.IType != type)
            {
                return false;
            }
        }

        if (ability != string.Empty)
        {
            if (equipEffect.IAbility != ability)
            {
                return false;
            }
        }


        if (houseType != string.Empty)
        {
            if (equipEffect.IEnemies != null)
            {
                if (equipEffect.IEnemies.Find(e => e == houseType) != null)
                {
                    return true;
                }
            }

            if (equipEffect.ITraps != null)
            {
                if (equipEffect.ITraps.Find(t => t.Type == houseType) != null)
                {
                    return true;
                }
            }

            if (equipEffect.IBacks != null)
            {
                if (equipEffect.IBacks.Find(b => (b.Type == houseType) || (b.Type == "All")) != null)
                {
                    return true;
                }
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Marks an effect animation as finished, undoing the flag that InstantiateEffect clears; it
    /// does nothing with no game.
    /// </summary>
    public static void AnimationEnd()
    {
        if (mpGame != null)
        {
            mpGame.mbAnimationEnded = true;
        }
    }
    /// <summary>
    /// GS_None is ignored, so passing it leaves the state as it is; with no game the call does
    /// nothing.
    /// </summary>
    public static void SetGameState(EGameState eState)
    {
        if (eState != EGameState.GS_None)
        {
            if (mpGame != null)
            {
                mpGame.GameState = eState;
            }
        }
    }

    /// <summary>
    /// Indexes the list by enum value, which is valid only for values below the 13 entries made in
    /// Initialise.
    /// </summary>
    public static bool GetTutorialComplete(ETutorial eTut)
    {
        return mTutorials[(int)eTut];
    }

    public static void SetTutorialComplete(ETutorial eTut)
    {
        mTutorials[(int)eTut] = true;
    }

    /// <summary>
    /// Resets the entries in place, so Initialise must have created the list; the count must match
    /// the one used there.
    /// </summary>
    public static void ResetTutorials()
    {
        int nNumTutorials = 13;
        for (int i = 0; i < nNumTutorials; i++)
        {
            mTutorials[i] = false;
        }
    }

    /// <summary>
    /// Shows the tutorial box for tutorialNo, or hides the current one when bHide is set. The
    /// gameplay dice box is hidden while a tutorial shows and restored on hide. When bHide is set
    /// but no tutorial is showing, a given number is shown instead, and a null number does nothing.
    /// Numbers 1 to 6 get localised text filled in. mpGame must be set.
    /// </summary>
    public static void ShowTutorialBox(string tutorialNo, bool bHide = false)
    {
        Transform pTutScreen = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay");
        if ((bHide == true) && (mpTutorial != null))
        {
            mpGame.mpBoardPanel.transform.FindChild("Background/Anchor - Center/DiceBoxGameplay").gameObject.SetActive(true);
            pTutScreen.FindChild("GUILayer/Anchor - Center/TutorialBoxOverlay0" + mpTutorial).gameObject.SetActive(false);
            pTutScreen.gameObject.SetActive(false);
            mpTutorial = null;
        }
        else if (tutorialNo != null)
        {
            mpGame.mpBoardPanel.transform.FindChild("Background/Anchor - Center/DiceBoxGameplay").gameObject.SetActive(false);
            pTutScreen.gameObject.SetActive(true);
            // The child name is TutorialBoxOverlay0 followed by the number, so "3" selects
            // TutorialBoxOverlay03.
            pTutScreen = pTutScreen.FindChild("GUILayer/Anchor - Center/TutorialBoxOverlay0" + tutorialNo);
            pTutScreen.gameObject.SetActive(true);
            mpTutorial = tutorialNo;

            switch (tutorialNo)
            {
                case ("1"):
                    pTutScreen.FindChild("MessageBoxParent/Text_Tutorial_Top").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame1Clock", CLocalisationManager.ETextType.EAllText);
                    pTutScreen.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame1DayNight", CLocalisationManager.ETextType.EAllText);
                    break;
                case ("2"):
                    pTutScreen.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame2Darkness", CLocalisationManager.ETextType.EAllText);
                    break;
                case ("3"):
                    pTutScreen.FindChild("MessageBoxParent/Text_EnemyDescription").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3Description", CLocalisationManager.ETextType.EAllText);
                    pTutScreen.FindChild("MessageBoxParent/Text_EnemyName").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3Name", CLocalisationManager.ETextType.EAllText);
                    pTutScreen.FindChild("MessageBoxParent/Text_EscapeSymbol").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3Escape", CLocalisationManager.ETextType.EAllText);
                    pTutScreen.FindChild("MessageBoxParent/Text_HtHDescription").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3HtH", CLocalisationManager.ETextType.EAllText);
                    break;
                case ("4"):
                    pTutScreen.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame4Equipment", CLocalisationManager.ETextType.EAllText);
                    break;
                case ("5"):
                    pTutScreen.FindChild("MessageBoxParent/Text_Tutorial_Top").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame5Endurance", CLocalisationManager.ETextType.EAllText);
                    pTutScreen.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame5Markers", CLocalisationManager.ETextType.EAllText);
                    break;
                case ("6"):
                    pTutScreen.FindChild("MessageBoxParent/Text_Tutorial_Top").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame6Difficult", CLocalisationManager.ETextType.EAllText);
                    break;

            }
        }
    }

    /// <summary>
    /// Stores a PlayerStats built from the given player; SaveGame writes this snapshot, so this
    /// call must come before saving a running game.
    /// </summary>
    public static void SetSaveState(PlayerStats player)
    {
        mpSaveStats = new PlayerStats(player);
    }

    /// <summary>
    /// Missing keys default to 1 and 1.0, so a first run starts with dice animation, tutorials and
    /// new equipment on and both volumes full.
    /// </summary>
    public static void LoadSettings()
    {
        mbDiceEnabled = (PlayerPrefs.GetInt("Game_Setting_Dice", 1) == 1);
        mbReplayTutorial = (PlayerPrefs.GetInt("Game_Setting_Tutorial", 1) == 1);
        mbNewEquipment = (PlayerPrefs.GetInt("Game_Setting_NewEquipment", 1) == 1);
        CSoundManager.MusicVolume = (PlayerPrefs.GetFloat("Game_Volume_Music", 1.0f));
        CSoundManager.SFXVolume = (PlayerPrefs.GetFloat("Game_Volume_SFX", 1.0f));
    }
    public static void SaveSettings()
    {
        PlayerPrefs.SetInt("Game_Setting_Dice", (mbDiceEnabled == true) ? 1 : 0);
        PlayerPrefs.SetInt("Game_Setting_Tutorial", (mbReplayTutorial == true) ? 1 : 0);
        PlayerPrefs.SetInt("Game_Setting_NewEquipment", (mbNewEquipment == true) ? 1 : 0);
        PlayerPrefs.SetFloat("Game_Volume_Music", CSoundManager.MusicVolume);
        PlayerPrefs.SetFloat("Game_Volume_SFX", CSoundManager.SFXVolume);
    }

    /// <summary>
    /// Restores a slot. The in-memory save store is cleared and the slot loaded; if loading fails
    /// the method returns with mbLoadGame already true, the discards emptied and mpGame unchanged.
    /// Otherwise it rebuilds player stats, equipment, discard piles and the destroyed list. It then
    /// builds the decks around the saved current card and enters the game scene.
    /// </summary>
    public static void LoadGame(int slotID)
    {
        mbLoadGame = true;
        mHouseDeckDiscard1.Clear();
        mHouseDeckDiscard2.Clear();
        //New Game Data
        CSaveManager.DeleteAll();
        if (CSaveManager.LoadSlot(slotID) == false)
        {
            return;
        }
        mpGame = new CGame();

        mpSaveStats = new PlayerStats();


        mpSaveStats.mnWoundsMax = CSaveManager.GetInt("WoundsMax");
        mpSaveStats.mnReflex = CSaveManager.GetInt("Reflex");
        mpSaveStats.mnMarksman = CSaveManager.GetInt("Marksman");
        mpSaveStats.mnHtH = CSaveManager.GetInt("HtH");
        mpSaveStats.mnEndurance = CSaveManager.GetInt("Endurance");
        mpSaveStats.meSkill = (ESkillType)CSaveManager.GetInt("Skill");
        mpSaveStats.mnWounds = CSaveManager.GetInt("Wounds");
        mpSaveStats.mnPoison = CSaveManager.GetInt("Poison");
        mpSaveStats.mnRadiation = CSaveManager.GetInt("Radiation");
        mpSaveStats.mnCurrentTime = CSaveManager.GetInt("Time");
        mpSaveStats.meDifficulty = (EGameDifficulty)CSaveManager.GetInt("Difficulty");
        mpSaveStats.mnBypassRounds = CSaveManager.GetInt("Bypass");
        mpSaveStats.mnExitRounds = CSaveManager.GetInt("Exit");
        mpSaveStats.mnScore = CSaveManager.GetInt("Score");
        mpSaveStats.mbRevealed = CSaveManager.GetInt("RevealedCards") == 1;
        mpSaveStats.mbNewEquipmentCards = CSaveManager.GetInt("NewEquipment", 1) == 1;
        mpSaveStats.mnEquipmentPoints = CSaveManager.GetInt("EquipPoints");

        //Load Equipment Stuff
        int noItems = CSaveManager.GetInt("EquipNumber");
        List<WeaponInfo> tempEquip = new List<WeaponInfo>();
        for (int i = 0; i < noItems; i++)
        {
            string equipmentID = CSaveManager.GetString("EquipmentID_" + i.ToString());
            StatsEquipmentBase equipmentStat = CStatsManager.GetEquipmentByName(equipmentID);

            WeaponInfo tempInfo = new WeaponInfo(equipmentStat);
            tempEquip.Add(tempInfo);
            tempInfo.mbCats = CSaveManager.GetInt("EquipmentCATS_" + i.ToString()) == 1;
            // When the uses key is absent, the equipment's full Uses value is the default.
            tempInfo.mnWeaponUses = CSaveManager.GetInt("EquipmentUses_" + i.ToString(), equipmentStat.Uses);
            tempInfo.mnRoundsDisabled = CSaveManager.GetInt("EquipmentDisabled_" + i.ToString());
            tempInfo.mnClips = CSaveManager.GetInt("EquipmentClip_" + i.ToString());
        }

        mpSaveStats.mpEquipment.AddRange(tempEquip);


        mpSaveStats.mbSecondDeck = CSaveManager.GetInt("SecondDeck") == 1;
        mpSaveStats.mCurrentCardID = CSaveManager.GetString("CurrentCard");

        //Two Part Discard and Destroyed Cards
        var runHouseCards = CStatsManager.AllHouseCards;
        int Discard1 = CSaveManager.GetInt("DiscardNum1");
        for (int i = 0; i < Discard1; i++)
        {
            string cardIdentifier = CSaveManager.GetString("Discard1_" + i.ToString());
            // Each saved identifier removes one matching card, the last match, from the working
            // list, so duplicates are used up one per saved entry and unknown identifiers are
            // skipped. Removed cards go to the discard pile and are kept out of the rebuilt decks.
            int cardIndex = runHouseCards.FindLastIndex(c => c.Identifier == cardIdentifier);
            if (cardIndex >= 0)
            {
                mHouseDeckDiscard1.Add(runHouseCards[cardIndex]);
                runHouseCards.RemoveAt(cardIndex);
            }
        }

        int Discard2 = CSaveManager.GetInt("DiscardNum2");
        for (int i = 0; i < Discard2; i++)
        {
            string cardIdentifier = CSaveManager.GetString("Discard2_" + i.ToString());
            int cardIndex = runHouseCards.FindLastIndex(c => c.Identifier == cardIdentifier);
            if (cardIndex >= 0)
            {
                mHouseDeckDiscard2.Add(runHouseCards[cardIndex]);
                runHouseCards.RemoveAt(cardIndex);
            }
        }

        //Destroyed For Equipment
        var runEquipment = CStatsManager.GetEquipment;
        // Destroyed equipment is recorded by name and, when found, removed from the working
        // equipment list, one entry per saved name.
        int destroyed = CSaveManager.GetInt("DestroyedNum");

        for (int i = 0; i < destroyed; i++)
        {
            string cardName = CSaveManager.GetString("Destroy_" + i.ToString());
            int cardIndex = runEquipment.FindLastIndex(c => c.Name == cardName);
            if (cardIndex >= 0)
            {
                mpSaveStats.mpDestroyedEquipment.Add(cardName);
                runEquipment.RemoveAt(cardIndex);
            }
        }

        // The saved current card is taken out of the pool so HouseDecksCreate can put it on top
        // instead of shuffling it in.
        var currentCard = runHouseCards.Find(c => c.Identifier == mpSaveStats.mCurrentCardID);
        runHouseCards.Remove(currentCard);


        //House Cards Boards
        CGameManager.HouseDecksCreate(runHouseCards, currentCard, mpSaveStats.mbSecondDeck);
        // The game takes the restored stats before the scene switch.
        mpGame.LoadGame(mpSaveStats);
        CSceneManager.EnterGameScene();
    }

    /// <summary>
    /// Records the slot as the latest and saves the meta data. It then clears the store and writes
    /// mpSaveStats, the discard piles and a timestamp to the slot. Keys and indexed names here must
    /// match those LoadGame reads. mpSaveStats must be set by SetSaveState or LoadGame first.
    /// </summary>
    public static void SaveGame(int slotID)
    {
        mnLatestSave = slotID;

        // SaveMetaData clears the store and writes meta keys itself; the DeleteAll that follows
        // keeps those meta keys out of the slot data.
        SaveMetaData();
        CSaveManager.DeleteAll();
        CSaveManager.SetInt("WoundsMax", mpSaveStats.mnWoundsMax);
        CSaveManager.SetInt("Reflex", mpSaveStats.mnReflex);
        CSaveManager.SetInt("Marksman", mpSaveStats.mnMarksman);
        CSaveManager.SetInt("HtH", mpSaveStats.mnHtH);
        CSaveManager.SetInt("Endurance", mpSaveStats.mnEndurance);
        CSaveManager.SetInt("Skill", (int)mpSaveStats.meSkill);
        CSaveManager.SetInt("Wounds", mpSaveStats.mnWounds);
        CSaveManager.SetInt("Poison", mpSaveStats.mnPoison);
        CSaveManager.SetInt("Radiation", mpSaveStats.mnRadiation);
        CSaveManager.SetInt("Time", mpSaveStats.mnCurrentTime);
        CSaveManager.SetInt("Difficulty", (int)mpSaveStats.meDifficulty);
        CSaveManager.SetInt("Bypass", mpSaveStats.mnBypassRounds);
        CSaveManager.SetInt("Exit", mpSaveStats.mnExitRounds);
        CSaveManager.SetInt("Score", mpSaveStats.mnScore);
        CSaveManager.SetInt("RevealedCards", mpSaveStats.mbRevealed == true ? 1 : 0);
        CSaveManager.SetInt("NewEquipment", mpSaveStats.mbNewEquipmentCards == true ? 1 : 0);

        CSaveManager.SetInt("EquipPoints", mpSaveStats.mnEquipmentPoints);

        // Equipment is stored as a count plus keys suffixed with the index; LoadGame reads exactly
        // that many entries back.
        CSaveManager.SetInt("EquipNumber", mpSaveStats.mpEquipment.Count);
        for (int i = 0; i < mpSaveStats.mpEquipment.Count; i++)
        {
            CSaveManager.SetString("EquipmentID_" + i.ToString(), mpSaveStats.mpEquipment[i].mpEquipment.Name);
            CSaveManager.SetInt("EquipmentUses_" + i.ToString(), mpSaveStats.mpEquipment[i].mnWeaponUses);
            CSaveManager.SetInt("EquipmentDisabled_" + i.ToString(), mpSaveStats.mpEquipment[i].mnRoundsDisabled);
            CSaveManager.SetInt("EquipmentCATS_" + i.ToString(), mpSaveStats.mpEquipment[i].mbCats == true ? 1 : 0);
            CSaveManager.SetInt("EquipmentClip_" + i.ToString(), mpSaveStats.mpEquipment[i].mnClips);
        }

        CSaveManager.SetInt("SecondDeck", mpSaveStats.mbSecondDeck == true ? 1 : 0);
        CSaveManager.SetString("CurrentCard", mpSaveStats.mCurrentCardID);

        //Save Destroyed List
        CSaveManager.SetInt("DestroyedNum", mpSaveStats.mpDestroyedEquipment.Count);
        for (int i = 0; i < mpSaveStats.mpDestroyedEquipment.Count; i++)
        {
            CSaveManager.SetString("Destroy_" + i.ToString(), mpSaveStats.mpDestroyedEquipment[i]);
        }
        //Save Discard


        CSaveManager.SetInt("DiscardNum1", mHouseDeckDiscard1.Count);
        for (int i = 0; i < mHouseDeckDiscard1.Count; i++)
        {
            CSaveManager.SetString("Discard1_" + i.ToString(), mHouseDeckDiscard1[i].Identifier);
        }

        CSaveManager.SetInt("DiscardNum2", mHouseDeckDiscard2.Count);
        for (int i = 0; i < mHouseDeckDiscard2.Count; i++)
        {
            CSaveManager.SetString("Discard2_" + i.ToString(), mHouseDeckDiscard2[i].Identifier);
        }

        // DateTime.Now.ToString uses the current culture's format.
        CSaveManager.SetString("TimeStamp", System.DateTime.Now.ToString());
        CSaveManager.SaveSlot(slotID);
        Debug.Log("Saving Slot " + slotID);
    }

    /// <summary>
    /// Starts with DeleteAll, so whatever keys the store held are discarded. This is why SaveGame
    /// calls it before writing any slot keys.
    /// </summary>
    public static void SaveMetaData()
    {
        //Save the High Scores and Latest Time info
        CSaveManager.DeleteAll();
        //Save In the Easy Meta Stuff

        CSaveManager.SetInt("LatestSave", mnLatestSave);
        CSaveManager.SetInt("EasyScore", CGameManager.mnEasyScore);
        CSaveManager.SetInt("MedScore", CGameManager.mnMediumScore);
        CSaveManager.SetInt("HardScore", CGameManager.mnHardScore);
        CSaveManager.SaveMeta();
    }

    /// <summary>
    /// Clearing first keeps slot keys from mixing with meta keys. A missing LatestSave reads as -1,
    /// which makes SaveDataAvailable false.
    /// </summary>
    public static void LoadMetaData()
    {
        CSaveManager.DeleteAll(); //Delete incase of conflict
        CSaveManager.LoadMeta();
        CGameManager.mnLatestSave = CSaveManager.GetInt("LatestSave", -1);
        CGameManager.mnEasyScore = CSaveManager.GetInt("EasyScore");
        CGameManager.mnMediumScore = CSaveManager.GetInt("MedScore");
        CGameManager.mnHardScore = CSaveManager.GetInt("HardScore");
    }

    /// <summary>
    /// Counts the ending types seen at least once; each ending type is read as one stat.
    /// </summary>
    public static int GetCompletedEndings()
    {
        int total = 0;
        EEndGameType[] values = Enum.GetValues(typeof(EEndGameType)) as EEndGameType[];
        for (int i = 0; i < values.Length; i++)
        {
            // The stat name uses the enum member's name, the same form FinishGame reports, so
            // renaming a member changes which stat is read.
            total += (CWStats.instance.SteamStatsGet("stat_ending_" + values[i]) > 0) ? 1 : 0;
        }
        return total;
    }
}
