/*
 * Holds one character's attributes, condition, score and equipment for a run. CreatePlayer fills
 * mlStats with seven rows, one per character-creation stat. Each row holds a dice expression from
 * the difficulty builder, plus the variable name, text key, glow paths, sprite and title for that
 * stat. CreatePlayer also resets the run counters. The copy constructor gives the copy its own
 * equipment lists, and AddSkill records the chosen skill and raises the matching value on the
 * running game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats
{
	public bool mbSecondDeck;

	public int mnHtH;
	public int mnMarksman;
	public int mnReflex;
	public int mnWoundsMax;
	public int mnEndurance;
	public int mnSkill;
	public ESkillType meSkill;

	public int mnWounds;
	/// <summary>
	/// Defaults to 120; in this class only the copy constructor overwrites it.
	/// </summary>
	public int mnCurrentTime = 120;
	public int mnRadiation;
	public int mnPoison;
	public int mnEquipmentPoints;

	public int mnScore;
	public int mnScoreHardmode;

	public List<WeaponInfo> mpEquipment =  new List<WeaponInfo>();

	//All destroyed equipment will be destacked from the deck
	public List<string> mpDestroyedEquipment =  new List<string>();

	//The ID of the current card
	public string mCurrentCardID;

	//Difficulty in game
	public EGameDifficulty meDifficulty;
	//Used for escape mission. 
	public int mnExitRounds;
	public int mnBypassRounds;

	public bool mbRevealed;
	public bool mbNewEquipmentCards;

	/// <summary>
	/// Seven rows in fixed order: endurance, wounds, hand-to-hand, marksman, reflex, skill and
	/// equipment points; CreatePlayer fills each row by index.
	/// </summary>
	public List<Dictionary<string, string>> mlStats;

	//*********************************************************************************
	//CONSTRUCTORS
 
	public PlayerStats()
	{
		mnRadiation = 0;
		mnPoison = 0;
	}

	//New layout test
	public PlayerStats(bool useNewequipment)
	{
		// Besides zeroing radiation and poison, records whether the new equipment cards are used.
		mnRadiation = 0;
		mnPoison = 0;
		mbNewEquipmentCards = useNewequipment;
	}

	/// <summary>
	/// Copies every field except mlStats. Each WeaponInfo goes through its own copy constructor and
	/// the destroyed list is rebuilt, so adding or removing items in either list leaves the
	/// source's lists unchanged.
	/// </summary>
	public PlayerStats(PlayerStats p)
	{
		mnCurrentTime = p.mnCurrentTime;
		mbSecondDeck = p.mbSecondDeck;

		mnHtH = p.mnHtH;
		mnMarksman = p.mnMarksman;
		mnReflex = p.mnReflex;
		mnWoundsMax = p.mnWoundsMax;
		mnEndurance = p.mnEndurance;

		mnSkill = p.mnSkill;
		meSkill = p.meSkill;

		mnWounds = p.mnWounds;
		mnRadiation = p.mnRadiation;
		mnPoison = p.mnPoison;
		mnEquipmentPoints = p.mnEquipmentPoints;
		mnScore = p.mnScore;
		mnScoreHardmode = p.mnScoreHardmode;

		mCurrentCardID = p.mCurrentCardID;
		meDifficulty = p.meDifficulty;

		mpEquipment = new List<WeaponInfo>();
		foreach(WeaponInfo w in p.mpEquipment)
		{
			mpEquipment.Add(new WeaponInfo(w));
		}

		mpDestroyedEquipment = new List<string>();
		mpDestroyedEquipment.AddRange(p.mpDestroyedEquipment);

		mCurrentCardID = p.mCurrentCardID;
		mnExitRounds = p.mnExitRounds;
		mnBypassRounds = p.mnBypassRounds;
		mbRevealed = p.mbRevealed;
		mbNewEquipmentCards = p.mbNewEquipmentCards;
	}
	//*********************************************************************************
	//STATS CREATION

	private void CreatePlayerEasy()
	{
		Debug.Log("Easy player created");
		mlStats = new List<Dictionary<string, string>>();
		meDifficulty = EGameDifficulty.GD_Easy;
		// In standard dice notation, 1d6+18 adds one six-sided die to 18, giving 19 to 24.
		mlStats.Add(new Dictionary<string, string>() { { "dice", "1d6+18" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "1d6+12" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "3x1d6+6" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "3x1d6" } });
		mlStats.Add (new Dictionary<string, string> (){ { "dice", "3x1d6+5" } });
		mlStats.Add (new Dictionary<string, string> (){ { "dice", "1d6" } }); 
		mlStats.Add(new Dictionary<string, string>() { { "dice", "3x1d6+2" } });
		// Easy is the only builder that sets mbRevealed to true.
		mbRevealed = true;
	}

	private void CreatePlayerMedium()
	{
		Debug.Log("Medium player created");
		mlStats = new List<Dictionary<string, string>>();
		meDifficulty = EGameDifficulty.GD_Medium;

		mlStats.Add(new Dictionary<string, string>() { { "dice", "3d6+6" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "2d6+6" } });
		mlStats.Add (new Dictionary<string, string>() { { "dice", "2x1d6+6" } });
		mlStats.Add (new Dictionary<string, string>() { { "dice", "2x1d6" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "2x1d6+5" } });
		mlStats.Add (new Dictionary<string, string>() { { "dice", "1d6" } }); 
		mlStats.Add (new Dictionary<string, string>() { { "dice", "2x1d6+2" } });
		mbRevealed = false;
	}

	private void CreatePlayerClassic()
	{
		Debug.Log("Classic player created");
		mlStats = new List<Dictionary<string, string>>();
		meDifficulty = EGameDifficulty.GD_Classic;
		mlStats.Add(new Dictionary<string, string>() { { "dice", "4d6" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "2d6+6" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "1d6+6" } });
		mlStats.Add(new Dictionary<string, string>() { { "dice", "1d6" } });
		mlStats.Add (new Dictionary<string, string>() { { "dice", "1d6+5" } });
		mlStats.Add (new Dictionary<string, string>() { { "dice", "1d6" } });
		mlStats.Add (new Dictionary<string, string>() { { "dice", "1d6+2" } });
		mbRevealed = false;
	}

	public void CreatePlayer(EGameDifficulty gameDifficulty)
	{
		// The builders create the list, so gameDifficulty has to be one of these three for the row
		// indexing below to find seven rows.
		if(gameDifficulty == EGameDifficulty.GD_Easy)
			CreatePlayerEasy();
		else if(gameDifficulty == EGameDifficulty.GD_Medium)
			CreatePlayerMedium();
		else if(gameDifficulty == EGameDifficulty.GD_Classic)
			CreatePlayerClassic();

		//Attribute Properties
		mlStats[0].Add("var", "Endurance");
		// Row keys are added with Dictionary.Add, which throws on a duplicate key; every builder
		// makes fresh dictionaries holding only "dice", so each call starts clean.
		mlStats[0].Add("text", "CharCreation_Endurance");
		mlStats[0].Add("glow", "Anchor - BottomRight/Endurance");
		mlStats[0].Add("glow2", "Anchor - Bottom/Endurance");
		mlStats[0].Add("sprite", "Icon_Endurance");
		mlStats[0].Add("title", "Endurance");

		mlStats[1].Add("var", "InitialWoundsMax");
		mlStats[1].Add("text", "CharCreation_Wounds");
		mlStats[1].Add("glow", "Anchor - Top/Wounds");
		mlStats[1].Add("sprite", "Icon_Wounds");
		mlStats[1].Add("title", "Wounds");

		mlStats[2].Add("var", "HtH");
		mlStats[2].Add("text", "CharCreation_HandToHand");
		mlStats[2].Add("glow", "Anchor - Top/HtH");
		mlStats[2].Add("sprite", "Icon_HtH");
		mlStats[2].Add("title", "Hand-to-Hand");

		mlStats[3].Add("var", "InitialMarksman");
		mlStats[3].Add("text", "CharCreation_Marksmanship");
		mlStats[3].Add("glow", "Anchor - Top/Marksman");
		mlStats[3].Add("sprite", "Icon_Marksman");
		mlStats[3].Add("title", "Marksmanship");

		mlStats[4].Add("var", "Reflex");
		mlStats[4].Add("text", "CharCreation_Reflexes");
		mlStats[4].Add("glow", "Anchor - Top/Reflex");
		mlStats[4].Add("sprite", "Icon_Reflex");
		mlStats[4].Add("title", "Reflexes");

		mlStats[5].Add("var", "InitialSkill");
		mlStats[5].Add("text", "CharCreation_Skill");
		mlStats[5].Add("glow", "Anchor - TopLeft/Skill");
		mlStats[5].Add("sprite", "Icon_Skill_Roll");
		mlStats[5].Add("title", "Skill");

		// The equipment row has no glow entry, unlike the other six, and endurance alone has a
		// second glow path.
		mlStats[6].Add("var", "EquipmentPoints");
		mlStats[6].Add("text", "CharCreation_EquipmentPoints");
		mlStats[6].Add("sprite", "Icon_Equipment_Roll");
		mlStats[6].Add("title", "Equipment");

		// These resets happen on every CreatePlayer call, while wounds, attributes and equipment
		// are left as they were.
		mCurrentCardID = string.Empty;
		mbSecondDeck = false;
		mnExitRounds = -1;
		mnBypassRounds = 0;
		mnScore = 0;
		mnScoreHardmode =0;
	}

	//*********************************************************************************
	//GENERAL
	public void AddSkill(ESkillType eSkill)
	{
		// The chosen skill is stored even for types with no case below, and those types change
		// nothing else.
		meSkill = eSkill;
		switch(meSkill)
		{
		// Melee, reflexes and marksman add one to the running game's value through
		// CGameManager.mpGame, not to this object's fields.
		case ESkillType.ST_Melee: CGameManager.mpGame.HtH++;
			break;
		case ESkillType.ST_Reflexes: CGameManager.mpGame.Reflex++;
			break;
		case ESkillType.ST_Marksman: CGameManager.mpGame.Marksman++;
			break;
		case ESkillType.ST_Endurance: 
			// Endurance instead adds a die roll to this object's mnEndurance and copies the total
			// to the game: with 10 endurance and a roll of 4, both become 14.
			mnEndurance += CGameManager.DiceRoll(1, 1, 6, 0, false);
			CGameManager.mpGame.Endurance = mnEndurance;
			break;
		default:
			break;
		}
	}
}
