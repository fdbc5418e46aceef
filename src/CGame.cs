using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One run: the player, the house decks in play, the card on the board and the fight. Each frame
/// (through CGameManager.Update) it acts once on a newly set game state; most states end by
/// showing their action buttons and wait for CGameManager.DoAction.
/// </summary>
public class CGame
{
	#region Members/Accessors

	public PlayerStats mpPlayer;

	public EGameState meGameState = EGameState.GS_None;
	// where a tutorial box or a selection screen returns to
	public EGameState meTargetState = EGameState.GS_None;
	// the state handled last, so a state set straight into meGameState is acted on too
	EGameState meHandledState = EGameState.GS_None;
	bool mbNewState;
	// the state a selection screen was opened from, for its cancel
	EGameState mePreviousState = EGameState.GS_None;

	public GameObject mpUIScreen;
	public GameObject mpBoardPanel;
	public HouseCard mpHouseCard;
	bool mbFlipped;
	// true at a save point, from drawing a card until it is turned
	public bool mbSaveEnabled;

	public List<StatsCardBase> mlCurrentDeck;
	public List<StatsCardBase> mlOtherDeck;
	public List<StatsCardBase> mlCurrentDiscard;

	// the fight: every enemy in it, each a copy of its card so it takes its own wounds
	public List<StatsCardBase> mlCurrentCombat = new List<StatsCardBase>();
	public StatsCardBase mpCurrentCombat;
	public WeaponInfo mpCurrentItem;

	public bool mbRangedAvailable;
	public bool mbLuckyAvailable;
	public int mnRoundsEscapeDisabled;
	public int mnHtHModifier;
	public int mnLuckyModifier;

	// dice on show and effects playing hold the game
	public float mfTimer;
	public float mfTimerMax = 1.0f;
	public bool mbAnimationEnded = true;

	// the roll buttons offered when a selection comes back with a card, the auto one when there
	// was only one to choose
	EActionType[] mlSelectionActions;
	bool mbSingleChoice;

	// the character creation row being rolled
	int mnStatRow;
	List<EActionType> mlActions = new List<EActionType>();
	CMessageBoxOverlay mpMessageBox;

	public EGameState GameState
	{
		get { return meGameState; }
		set
		{
			meGameState = value;
			mbNewState = true;
		}
	}

	// minutes left on the clock; above 60 is day
	public int GameTime
	{
		get { return mpPlayer.mnCurrentTime; }
		set { mpPlayer.mnCurrentTime = value; }
	}

	public int Wounds
	{
		get { return mpPlayer.mnWounds; }
		set { mpPlayer.mnWounds = value; }
	}

	public int EquipmentPoints
	{
		get { return mpPlayer.mnEquipmentPoints; }
		set { mpPlayer.mnEquipmentPoints = value; }
	}

	public int HtH
	{
		get { return mpPlayer.mnHtH; }
		set { mpPlayer.mnHtH = value; }
	}

	public int Marksman
	{
		get { return mpPlayer.mnMarksman; }
		set { mpPlayer.mnMarksman = value; }
	}

	public int Reflex
	{
		get { return mpPlayer.mnReflex; }
		set { mpPlayer.mnReflex = value; }
	}

	public int Endurance
	{
		get { return mpPlayer.mnEndurance; }
		set { mpPlayer.mnEndurance = value; }
	}

	public int GameScore
	{
		get { return mpPlayer.mnScore; }
		set { mpPlayer.mnScore = value; }
	}

	public int HardScore
	{
		get { return mpPlayer.mnScoreHardmode; }
		set { mpPlayer.mnScoreHardmode = value; }
	}

	public int BypassRounds
	{
		get { return mpPlayer.mnBypassRounds; }
		set { mpPlayer.mnBypassRounds = value; }
	}

	public int ExitRounds
	{
		get { return mpPlayer.mnExitRounds; }
		set { mpPlayer.mnExitRounds = value; }
	}

	public List<WeaponInfo> Equipment
	{
		get { return mpPlayer.mpEquipment; }
	}

	public int HtHModifier
	{
		get { return mnHtHModifier; }
		set { mnHtHModifier = value; }
	}

	#endregion

	#region Run

	public void CreateGame(EGameDifficulty eDifficulty, bool bNewEquipment)
	{
		mpPlayer = new PlayerStats(bNewEquipment);
		mpPlayer.CreatePlayer(eDifficulty);
		// replaying the tutorials shows the start boxes again in every new run
		if (CGameManager.mbReplayTutorial)
		{
			CGameManager.ResetTutorials();
		}
	}

	public void LoadGame(PlayerStats pPlayer)
	{
		mpPlayer = pPlayer;
	}

	/// <summary>
	/// Called when the game scene starts: binds the in-game screen and board, takes the decks in
	/// play and begins at character creation, or at the saved card for a loaded run.
	/// </summary>
	public void InitialiseGame(bool bLoad)
	{
		mpUIScreen = CUIManager.GetScreen("Game");
		mpBoardPanel = mpUIScreen.transform.FindChild("BoardPanel").gameObject;
		GameObject pCard = mpBoardPanel.transform.FindChild("HouseCard").gameObject;
		mpHouseCard = pCard.GetComponent<HouseCard>();
		if (mpHouseCard == null)
		{
			mpHouseCard = pCard.AddComponent<HouseCard>();
		}
		mpMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();

		SetDecks();

		CSoundManager.StopMusicAll();
		CGameManager.LastMusic = "Music_Game_0" + NGUITools.RandomRange(1, 4);
		CSoundManager.PlayMusic(CGameManager.LastMusic, true);

		if (bLoad)
		{
			GameState = EGameState.GS_SetCard;
		}
		else
		{
			mnStatRow = 0;
			GameState = EGameState.GS_StatStart;
		}
	}

	// the first deck and its discard pile, or the second ones once play has moved there
	void SetDecks()
	{
		if (mpPlayer.mbSecondDeck)
		{
			mlCurrentDeck = CGameManager.mHouseDeck2;
			mlCurrentDiscard = CGameManager.mHouseDeckDiscard2;
			mlOtherDeck = CGameManager.mHouseDeck1;
		}
		else
		{
			mlCurrentDeck = CGameManager.mHouseDeck1;
			mlCurrentDiscard = CGameManager.mHouseDeckDiscard1;
			mlOtherDeck = CGameManager.mHouseDeck2;
		}
	}

	public void Update()
	{
		// another screen holds the game, except the selection screen kept open for an item chosen
		// on it (the remote camera)
		if (!mpUIScreen.activeInHierarchy && (mlSelectionActions == null || mpCurrentItem == null))
		{
			return;
		}
		if (mfTimer > 0)
		{
			mfTimer -= Time.deltaTime;
			return;
		}
		if (!mbAnimationEnded)
		{
			return;
		}

		try
		{
			if (mbNewState || meGameState != meHandledState)
			{
				mbNewState = false;
				meHandledState = meGameState;
				HandleState();
			}
			else
			{
				SelectionReturned();
			}
		}
		catch (GameEndException)
		{
			CGameManager.FinishGame();
		}
	}

	/// <summary>
	/// Leaves the run: unpauses, clears the fight, the dice and any tutorial box.
	/// </summary>
	public void ClearGameplay()
	{
		CGameManager.SetPaused(false);
		CGameManager.ShowTutorialBox(null, true);
		ResetAllDice();
		mlCurrentCombat.Clear();
		mpCurrentCombat = null;
		mpCurrentItem = null;
		mlActions.Clear();
	}

	public void ResetAllDice()
	{
		foreach (Transform pDice in CGameManager.DiceRolled)
		{
			if (pDice != null)
			{
				pDice.GetComponent<DiceRoller>().HideDice();
			}
		}
		CGameManager.DiceRolled.Clear();
	}

	/// <summary>
	/// Shows the buttons of the actions on offer, labelled from CGameManager.mActionNameLookup.
	/// </summary>
	public void SetActionButtons()
	{
		mpUIScreen.GetComponent<CInGameScreen>().SetActions(mlActions);
	}

	void SetActions(params EActionType[] eActions)
	{
		mlActions = new List<EActionType>(eActions);
		SetActionButtons();
	}

	void Message(string tag, string modText = "", string roundText = "")
	{
		mpMessageBox.SetText(Text(tag), modText, roundText);
	}

	static string Text(string tag)
	{
		return CLocalisationManager.GetText(tag, CLocalisationManager.ETextType.EAllText);
	}

	#endregion

	#region States

	void HandleState()
	{
		switch (meGameState)
		{
			case EGameState.GS_StatStart: StatStart(); break;
			case EGameState.GS_StatRolls: StatRoll(); break;
			case EGameState.GS_InitEnd:
				Message("Announcement_CharacterDone");
				SetActions(EActionType.AT_InitEnd);
				break;
			case EGameState.GS_TutorialInit: TutorialInit(); break;
			case EGameState.GS_TutorialConfirm:
				SetActions(EActionType.AT_TutorialConfirm);
				break;
			case EGameState.GS_EnterBuilding:
				if (mpHouseCard.mpStatsCard != null)
				{
					DestroyCurrentCard();
				}
				Message("Announcement_EnterBuilding");
				GameState = EGameState.GS_SetCard;
				break;
			case EGameState.GS_SetCard: DrawCard(); break;
			case EGameState.GS_PreAction: PreAction(); break;
			case EGameState.GS_Responce: Responce(); break;
			case EGameState.GS_EndCard: EndCard(); break;
			case EGameState.GS_SelectEnemy:
				GameState = EGameState.GS_Responce;
				break;

			case EGameState.GS_Ranged:
				OpenSelection(CGameManager.GetCards("Ranged", mpCurrentCombat.Type), EActionType.AT_StartMarksman, EActionType.AT_AutoMarksman);
				break;
			case EGameState.GS_MeleeTool:
				OpenSelection(CGameManager.GetCards("Melee", mpCurrentCombat.Type), EActionType.AT_StartMelee, EActionType.AT_AutoMelee);
				break;
			case EGameState.GS_Melee:
				// bare hands
				mpCurrentItem = null;
				SetActions(EActionType.AT_StartMelee);
				break;
			case EGameState.GS_LuckyShot:
				SetActions(EActionType.AT_StartLucky);
				break;
			case EGameState.GS_Item:
				OpenSelection(ItemsOnOffer(), EActionType.AT_Item, EActionType.AT_Item);
				break;
			case EGameState.GS_TrapTool:
				OpenSelection(CGameManager.GetCards("TrapTool", CurrentType()), EActionType.AT_TrapTool, EActionType.AT_TrapTool);
				break;

			case EGameState.GS_AttackMarksman: AttackMarksman(); break;
			case EGameState.GS_AttackMelee: AttackMelee(); break;
			case EGameState.GS_AttackLucky: AttackLucky(); break;
			case EGameState.GS_AttackReflex: AttackReflex(); break;
			case EGameState.GS_Escape:
				mbRangedAvailable = false;
				if (CGameManager.HasEscaped((StatsEnemy)mpCurrentCombat))
				{
					Message("Announcement_EscapeSuccess");
					DestroyCombatCard();
				}
				else
				{
					EnemyAttacks("Announcement_EscapeFail");
				}
				break;
			case EGameState.GS_Hide:
				mbRangedAvailable = false;
				if (CGameManager.HideSuccess())
				{
					Message("Announcement_HideSuccess");
					DestroyCombatCard();
				}
				else
				{
					EnemyAttacks("Announcement_HideFail");
				}
				break;

			case EGameState.GS_DumpItem:
				Equipment.Add(new WeaponInfo(CStatsManager.GetEquipmentByName(mpHouseCard.mpStatsCard.Value)));
				CSoundManager.PlaySFX("SFX_Object_Activate");
				GameState = EGameState.GS_EndCard;
				break;
			case EGameState.GS_DumpSpare:
				// the clip goes to the first held weapon that takes clips
				WeaponInfo pGun = Equipment.Find(e => TakesClips(e));
				if (pGun != null)
				{
					pGun.mnClips++;
				}
				GameState = EGameState.GS_EndCard;
				break;
			case EGameState.GS_DumpRefil:
				// the refill fills the first held item with uses spent that takes no clips
				WeaponInfo pSpent = Equipment.Find(e => e.mpEquipment.Uses > 0 && e.mnWeaponUses < e.mpEquipment.Uses && !TakesClips(e));
				if (pSpent != null)
				{
					pSpent.mnWeaponUses = pSpent.mpEquipment.Uses;
				}
				GameState = EGameState.GS_EndCard;
				break;
			case EGameState.GS_ExitSpare:
			case EGameState.GS_ExitRefill:
				// left behind
				GameState = EGameState.GS_EndCard;
				break;
			case EGameState.GS_RestReload:
				WeaponInfo pReload = Reloadable();
				if (pReload != null)
				{
					pReload.mnClips--;
					pReload.mnWeaponUses = pReload.mpEquipment.Uses;
					CSoundManager.PlaySFX("SFX_Reload");
					Message("Announcement_Reload");
				}
				GameState = EGameState.GS_EndCard;
				break;
			case EGameState.GS_AttachCATS:
				// nothing chosen when the selection was cancelled
				if (mpCurrentItem != null)
				{
					mpCurrentItem.mbCats = true;
					WeaponInfo pCats = Equipment.Find(e => e.mpEquipment.Name == "Item_CATS_Name");
					Equipment.Remove(pCats);
					mpPlayer.mpDestroyedEquipment.Add(pCats.mpEquipment.Name);
					Message("Announcement_CATSAttached");
				}
				GameState = meTargetState;
				break;
			case EGameState.GS_ExitBuilding:
				SetActions(EActionType.AT_GameEquipment);
				break;
		}
	}

	void StatStart()
	{
		Dictionary<string, string> pRow = mpPlayer.mlStats[mnStatRow];
		mpMessageBox.SetText(Text(pRow["text"]), pRow["title"]);
		mpBoardPanel.transform.FindChild("Icon_Stat").GetComponent<UISprite>().spriteName = pRow["sprite"];
		SetActions(EActionType.AT_StatRoll);
	}

	void StatRoll()
	{
		Dictionary<string, string> pRow = mpPlayer.mlStats[mnStatRow];
		int nValue = CGameManager.GetValue(pRow["dice"], true);
		switch (pRow["var"])
		{
			case "Endurance":
				Endurance = nValue;
				break;
			case "InitialWoundsMax":
				mpPlayer.mnWoundsMax = nValue;
				Wounds = nValue;
				break;
			case "HtH":
				HtH = nValue;
				break;
			case "InitialMarksman":
				Marksman = CStatsManager.GetMarksmanValueFromDice(nValue);
				nValue = Marksman;
				break;
			case "Reflex":
				Reflex = nValue;
				break;
			case "InitialSkill":
				mpPlayer.AddSkill((ESkillType)nValue);
				break;
			case "EquipmentPoints":
				EquipmentPoints = nValue;
				break;
		}
		Debug.Log("Stat " + pRow["title"] + " = " + nValue);
		mpMessageBox.SetText(pRow["title"] + ": " + nValue, pRow["dice"]);

		mnStatRow++;
		if (mnStatRow < mpPlayer.mlStats.Count)
		{
			SetActions(EActionType.AT_RollEnd);
		}
		else
		{
			SetActions(EActionType.AT_StatEquipment);
		}
	}

	/// <summary>
	/// With tutorials on, shows the start boxes not yet completed one at a time, each waiting for
	/// its Accept, then goes into the building.
	/// </summary>
	void TutorialInit()
	{
		if (CGameManager.mbReplayTutorial)
		{
			for (ETutorial eTut = ETutorial.T_Start1; eTut <= ETutorial.T_Start6; eTut++)
			{
				if (!CGameManager.GetTutorialComplete(eTut))
				{
					CGameManager.SetTutorialComplete(eTut);
					CGameManager.ShowTutorialBox(((int)eTut + 1).ToString());
					meTargetState = EGameState.GS_TutorialInit;
					GameState = EGameState.GS_TutorialConfirm;
					return;
				}
			}
		}
		GameState = EGameState.GS_EnterBuilding;
	}

	/// <summary>
	/// The save point: an empty first deck moves play to the second, the top card goes on the
	/// board and a minute passes.
	/// </summary>
	void DrawCard()
	{
		if (mlCurrentDeck.Count == 0)
		{
			if (!mpPlayer.mbSecondDeck)
			{
				mpPlayer.mbSecondDeck = true;
				SetDecks();
				Message("Announcement_SecondDeck");
			}
			else
			{
				// the second deck has run out before the Darkness was killed: its discards are
				// shuffled back
				mlCurrentDeck.AddRange(mlCurrentDiscard);
				mlCurrentDiscard.Clear();
				CGameManager.HouseDeckReshuffle(ref mlCurrentDeck);
			}
		}

		mpHouseCard.mpStatsCard = mlCurrentDeck[0];
		mlCurrentDeck.RemoveAt(0);
		// each card drawn uses up a round of bypassing
		if (BypassRounds > 0)
		{
			BypassRounds--;
		}
		mpPlayer.mCurrentCardID = mpHouseCard.mpStatsCard.Identifier;
		mbFlipped = false;
		SetCard();

		// the saved run starts again at this card, before its minute
		CGameManager.SetSaveState(mpPlayer);
		mbSaveEnabled = true;

		ReduceTime(1);
		GameState = EGameState.GS_PreAction;
	}

	void PreAction()
	{
		List<EActionType> lActions = new List<EActionType>();
		lActions.Add(mpPlayer.mbRevealed ? EActionType.AT_Retrace : EActionType.AT_Continue);
		if (CGameManager.GetCardsFromBack("Item", mpHouseCard.mpStatsCard.Back).Count > 0)
		{
			lActions.Add(EActionType.AT_Item);
		}
		if (BypassRounds > 0)
		{
			lActions.Add(EActionType.AT_Bypass);
		}
		if (HasClimbingGear())
		{
			lActions.Add(EActionType.AT_Climb);
		}
		mlActions = lActions;
		SetActionButtons();
	}

	/// <summary>
	/// The fight: every action that can be used against the current enemy.
	/// </summary>
	void Responce()
	{
		if (mpCurrentCombat == null)
		{
			mpCurrentCombat = mlCurrentCombat[0];
		}

		string sType = mpCurrentCombat.Type;
		List<EActionType> lActions = new List<EActionType>();
		if (mbRangedAvailable && CGameManager.GetCards("Ranged", sType).Count > 0)
		{
			lActions.Add(EActionType.AT_Ranged);
		}
		lActions.Add(EActionType.AT_Melee);
		if (CGameManager.GetCards("Melee", sType).Count > 0)
		{
			lActions.Add(EActionType.AT_MeleeTool);
		}
		if (mbLuckyAvailable)
		{
			lActions.Add(EActionType.AT_Lucky);
		}
		if (CGameManager.GetCards("Item", sType).Count > 0)
		{
			lActions.Add(EActionType.AT_Item);
		}
		if (CGameManager.GetCards("TrapTool", sType).Count > 0)
		{
			lActions.Add(EActionType.AT_TrapTool);
		}
		if (mnRoundsEscapeDisabled == 0)
		{
			lActions.Add(EActionType.AT_Escape);
		}
		lActions.Add(EActionType.AT_Hide);
		if (mlCurrentCombat.Count > 1)
		{
			lActions.Add(EActionType.AT_SelectEnemy);
		}
		// waiting in a fight may bring a wandering zombie into it
		lActions.Add(EActionType.AT_Wait);
		mlActions = lActions;
		SetActionButtons();
	}

	void EndCard()
	{
		mbSaveEnabled = false;
		mpCurrentItem = null;
		List<EActionType> lActions = new List<EActionType>();
		lActions.Add(EActionType.AT_EndTurn);
		lActions.Add(EActionType.AT_Wait);
		if (Reloadable() != null)
		{
			lActions.Add(EActionType.AT_ReloadWeapon);
		}
		if (ExitRounds < 0)
		{
			lActions.Add(EActionType.AT_ExitBuilding);
		}
		if (ItemsOnOffer().Count > 0)
		{
			lActions.Add(EActionType.AT_Item);
		}
		if (CGameManager.GetCards("Clear", string.Empty).Count > 0)
		{
			lActions.Add(EActionType.AT_ClearItem);
		}
		mlActions = lActions;
		SetActionButtons();
	}

	#endregion

	#region House Cards

	/// <summary>
	/// Shows the card on the board: face up once turned (or on a revealed run), else its back.
	/// </summary>
	public void SetCard()
	{
		mpHouseCard.Show(mbFlipped || mpPlayer.mbRevealed);
	}

	/// <summary>
	/// Turns the card face up; from here the run can no longer be saved on this card.
	/// </summary>
	public void FlipCard()
	{
		mbFlipped = true;
		mbSaveEnabled = false;
		CSoundManager.PlaySFX("SFX_Card_Flip");
		SetCard();
	}

	/// <summary>
	/// Turns the card and plays it by its class: an enemy or door starts a fight, a trap is tested
	/// (with the trap tools offered first), anything else does what it names.
	/// </summary>
	public void ContinueCard()
	{
		StatsCardBase pCard = mpHouseCard.mpStatsCard;
		bool bFirstLook = !mbFlipped;
		if (bFirstLook)
		{
			FlipCard();
		}
		Message(pCard.Name, Text(pCard.Description));

		switch (pCard.Class)
		{
			case "Enemy":
			case "Door":
				if (pCard.Type == "Darkness" && !CanHitDarkness())
				{
					CGameManager.ExitGame(EEndGameType.lose_no_weapon);
				}
				StartCombat((StatsEnemy)pCard);
				break;

			case "Trap":
				if (bFirstLook && CGameManager.GetCards("TrapTool", pCard.Type).Count > 0)
				{
					SetActions(EActionType.AT_TrapTool, EActionType.AT_Continue);
					break;
				}
				CSoundManager.PlaySFX("SFX_Trap");
				if (CGameManager.TestChance(pCard.Chance, true))
				{
					Message("Announcement_TrapAvoided");
				}
				else
				{
					Message("Announcement_TrapSprung");
					Harm(pCard.Stat, CGameManager.GetValue(pCard.Value));
				}
				GameState = EGameState.GS_EndCard;
				break;

			default:
				switch (pCard.Type)
				{
					case "ItemFound":
						Message("Announcement_ItemFound", Text(pCard.Value));
						SetActions(EActionType.AT_DumpItem, EActionType.AT_EndTurn);
						break;
					case "SpareClip":
						Message("Announcement_ClipFound");
						SetActions(EActionType.AT_DumpClip, EActionType.AT_ExitClip);
						break;
					case "Refill":
						Message("Announcement_RefillFound");
						SetActions(EActionType.AT_DumpRefil, EActionType.AT_ExitRefill);
						break;
					default:
						if (pCard.Stat != string.Empty)
						{
							Harm(pCard.Stat, CGameManager.GetValue(pCard.Value));
						}
						GameState = EGameState.GS_EndCard;
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Puts the card on the board onto the discard pile in play.
	/// </summary>
	public void DestroyCurrentCard()
	{
		if (mpHouseCard.mpStatsCard != null)
		{
			mlCurrentDiscard.Add(mpHouseCard.mpStatsCard);
			mpHouseCard.mpStatsCard = null;
			SetCard();
		}
	}

	/// <summary>
	/// Ends the fight; play goes on at the end of the card.
	/// </summary>
	public void DestroyCombatCard()
	{
		mlCurrentCombat.Clear();
		mpCurrentCombat = null;
		ResetAllDice();
		GameState = EGameState.GS_EndCard;
	}

	/// <summary>
	/// Minutes pass; the clock running out ends the run, by time on the first deck and by the
	/// building's implosion on the second.
	/// </summary>
	public void ReduceTime(int nMinutes)
	{
		GameTime -= nMinutes;
		CSoundManager.PlaySFX("SFX_Time");
		CGameManager.InstantiateEffect("FX_Clock");
		if (GameTime <= 0)
		{
			GameTime = 0;
			CGameManager.ExitGame(mpPlayer.mbSecondDeck ? EEndGameType.lose_implosion : EEndGameType.lose_time);
		}
	}

	/// <summary>
	/// While waiting, a six on one die brings a wandering zombie.
	/// </summary>
	public bool WanderingZombie()
	{
		return CGameManager.DiceRoll(1, 1, 6, 0, true) == 6;
	}

	public void AddWanderingZombie()
	{
		StatsEnemy pZombie = System.Array.Find(CStatsManager.Data.Enemies, e => e.Type == "Zombie");
		StartCombat(pZombie);
		Message("Announcement_WanderingZombie");
	}

	/// <summary>
	/// Shows the enemy being fought, or the card on the board.
	/// </summary>
	public void SetCardMessage()
	{
		StatsEnemy pEnemy = mpCurrentCombat as StatsEnemy;
		if (pEnemy != null)
		{
			mpMessageBox.SetText(Text(pEnemy.Name), Text("Announcement_EnemyStats").Replace("%reflexes", pEnemy.Reflexes.ToString()).Replace("%hth", pEnemy.HtH.ToString()).Replace("%wounds", pEnemy.Wounds.ToString()));
		}
		else if (mpHouseCard.mpStatsCard != null)
		{
			mpMessageBox.SetText(Text(mpHouseCard.mpStatsCard.Name), Text(mpHouseCard.mpStatsCard.Description));
		}
	}

	void StartCombat(StatsEnemy pCard)
	{
		// a copy, so each enemy in the fight takes its own wounds
		StatsEnemy pEnemy = (StatsEnemy)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(pCard, null);
		if (mlCurrentCombat.Count == 0)
		{
			mbRangedAvailable = true;
			mbLuckyAvailable = true;
			mnRoundsEscapeDisabled = 0;
			mnHtHModifier = 0;
			mnLuckyModifier = 0;
		}
		mlCurrentCombat.Add(pEnemy);
		mpCurrentCombat = pEnemy;
		SetCardMessage();
		GameState = EGameState.GS_Responce;
	}

	#endregion

	#region Combat

	void AttackMarksman()
	{
		StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
		StatsWeapon pWeapon = (StatsWeapon)mpCurrentItem.mpEquipment;
		mbRangedAvailable = false;
		UseUp(mpCurrentItem);
		PlayWeaponSound(pWeapon);

		// an attached CATS aims the weapon: one more to hit
		int nMarksman = Marksman + (mpCurrentItem.mbCats ? 1 : 0);
		if (CGameManager.ShootTest(nMarksman, pEnemy.Reflexes, true))
		{
			if (!CGameManager.ExtraWoundsTest(CGameManager.GetHitValueFromType(pEnemy.Type, pWeapon)))
			{
				// the hit's message stays
				NextRound(null);
			}
		}
		else
		{
			EnemyAttacks("Announcement_Miss");
		}
	}

	/// <summary>
	/// Hand-to-hand: 2d6 + HtH + modifier (+ the tool's bonus) against the enemy's roll plus its
	/// HtH. The higher wounds the other; a tie does nothing.
	/// </summary>
	void AttackMelee()
	{
		StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
		mbRangedAvailable = false;

		int nBonus = 0;
		int nHit = 1;
		if (mpCurrentItem != null)
		{
			UseUp(mpCurrentItem);
			PlayWeaponSound(mpCurrentItem.mpEquipment);
			foreach (CardEffect pEffect in CGameManager.GetValidEffects(null, pEnemy.Type, "HtH", string.Empty, string.Empty))
			{
				if (mpCurrentItem.mpEquipment.CardEffects.Contains(pEffect))
				{
					nBonus += CGameManager.GetValue(pEffect.IValue);
				}
			}
			if (mpCurrentItem.mpEquipment is StatsWeapon)
			{
				nHit = CGameManager.GetHitValueFromType(pEnemy.Type, (StatsWeapon)mpCurrentItem.mpEquipment);
			}
		}

		int nPlayer = CGameManager.DiceRoll(1, 2, 6, 0, true) + HtH + HtHModifier + nBonus;
		int nEnemy = CGameManager.EnemyDiceRoll(1, 2, 6, pEnemy.HtH);
		Debug.Log("Melee - Player " + nPlayer + " vs Enemy " + nEnemy);
		string sRound = nPlayer + " - " + nEnemy;

		if (nPlayer > nEnemy)
		{
			if (!DeltDamage(nHit, pEnemy.Class, pEnemy.Type, string.Empty))
			{
				NextRound("Announcement_MeleeWin", sRound);
			}
		}
		else if (nPlayer < nEnemy)
		{
			EnemyAttacks("Announcement_MeleeLose", sRound);
		}
		else
		{
			NextRound("Announcement_MeleeDraw", sRound);
		}
	}

	/// <summary>
	/// 2d6 plus the lucky modifier of 12 or more kills outright; the lucky shot is then spent.
	/// </summary>
	void AttackLucky()
	{
		StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
		mbLuckyAvailable = false;
		mbRangedAvailable = false;
		if (CGameManager.DiceRoll(1, 2, 6, 0, true) + mnLuckyModifier >= 12)
		{
			DeltDamage(pEnemy.Wounds, pEnemy.Class, pEnemy.Type, string.Empty);
		}
		else
		{
			EnemyAttacks("Announcement_LuckyMiss");
		}
	}

	/// <summary>
	/// The enemy's attack: a reflex test dodges it, else its damage, less the armour worn, is
	/// taken (a Slime's hit ends the run).
	/// </summary>
	void AttackReflex()
	{
		StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
		if (CGameManager.ReflexTest(Reflex))
		{
			NextRound("Announcement_Dodge");
			return;
		}
		if (pEnemy.Type == "Slime")
		{
			CGameManager.ExitGame(EEndGameType.lose_slime);
		}

		int nDamage = pEnemy.Damage;
		foreach (CardEffect pEffect in CGameManager.GetValidEffects(Equipment, pEnemy.Type, "Damage", string.Empty, "Passive"))
		{
			nDamage -= CGameManager.GetValue(pEffect.IValue);
		}
		Harm(pEnemy.Stat == string.Empty ? "Wounds" : pEnemy.Stat, Mathf.Max(nDamage, 0));
		NextRound("Announcement_Wounded");
	}

	void EnemyAttacks(string tag, string roundText = "")
	{
		StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
		// a door does not strike back
		if (pEnemy.Damage <= 0)
		{
			NextRound(tag, roundText);
			return;
		}
		Message(tag, Text("Announcement_EnemyAttack"), roundText);
		SetActions(EActionType.AT_StartReflex);
	}

	// an exchange is over: escape comes back closer and the fight goes on
	void NextRound(string tag, string roundText = "")
	{
		if (mnRoundsEscapeDisabled > 0)
		{
			mnRoundsEscapeDisabled--;
		}
		if (tag != null)
		{
			Message(tag, string.Empty, roundText);
		}
		GameState = EGameState.GS_Responce;
	}

	/// <summary>
	/// Wounds the current enemy; returns true when it dies. A dead enemy leaves the fight and adds
	/// its score (also to the hard score on the hardest level); killing the Darkness wins the run,
	/// or draws it in the clock's last minute.
	/// </summary>
	public bool DeltDamage(int nWounds, string sClass, string sType, string sExtra)
	{
		StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
		pEnemy.Wounds -= nWounds;
		CSoundManager.PlaySFX("SFX_Wounds");
		Debug.Log("Damage " + nWounds + " to " + sType + " (" + sClass + ") extra " + sExtra + ", wounds left " + pEnemy.Wounds);
		if (sExtra != string.Empty)
		{
			Message("Announcement_Hit", Text("Announcement_ExtraWounds" + sExtra));
		}
		if (pEnemy.Wounds > 0)
		{
			return false;
		}

		mlCurrentCombat.Remove(pEnemy);
		GameScore += pEnemy.Score;
		if (mpPlayer.meDifficulty == EGameDifficulty.GD_Classic)
		{
			HardScore += pEnemy.Score;
		}
		if (sType == "Darkness")
		{
			CGameManager.ExitGame(GameTime <= 1 ? EEndGameType.draw : EEndGameType.win);
		}

		Message("Announcement_EnemyKilled", Text(pEnemy.Name));
		if (mlCurrentCombat.Count == 0)
		{
			DestroyCombatCard();
		}
		else
		{
			mpCurrentCombat = mlCurrentCombat[0];
			GameState = EGameState.GS_Responce;
		}
		return true;
	}

	bool CanHitDarkness()
	{
		if (CGameManager.GetCards("Ranged", "Darkness").Count > 0)
		{
			return true;
		}
		return CGameManager.GetCards("Melee", "Darkness").Exists(e => e.mpEquipment is StatsWeapon && CGameManager.GetHitValueFromType("Darkness", (StatsWeapon)e.mpEquipment) > 0);
	}

	/// <summary>
	/// Harm from an enemy, trap or card: wounds, minutes, poison or radiation. Wounds at 0, or
	/// poison or radiation reaching Endurance, end the run.
	/// </summary>
	void Harm(string sStat, int nValue)
	{
		switch (sStat)
		{
			case "Wounds":
				Wounds -= nValue;
				CSoundManager.PlaySFX("SFX_Wounds");
				break;
			case "Time":
				ReduceTime(nValue);
				break;
			case "Poison":
				mpPlayer.mnPoison += nValue;
				break;
			case "Radiation":
				mpPlayer.mnRadiation += nValue;
				CGameManager.InstantiateEffect("FX_GeigerCounter");
				break;
		}
		if (Wounds <= 0)
		{
			Wounds = 0;
			CGameManager.ExitGame(EEndGameType.lose_wounds);
		}
		if (mpPlayer.mnPoison >= Endurance)
		{
			CGameManager.ExitGame(EEndGameType.lose_venom);
		}
		if (mpPlayer.mnRadiation >= Endurance)
		{
			CGameManager.ExitGame(EEndGameType.lose_radiation);
		}
	}

	#endregion

	#region Equipment

	/// <summary>
	/// The same availability rule as CGameManager.GetCards: limited equipment with no uses left,
	/// or equipment disabled for some rounds, can't be used.
	/// </summary>
	public bool CanUseItem(WeaponInfo pItem)
	{
		return !(((pItem.mpEquipment.Uses > 0) && (pItem.mnWeaponUses <= 0)) || (pItem.mnRoundsDisabled > 0));
	}

	// the items that can be used now: on the card's back before it is turned, against the enemy
	// in a fight, else any (those that leave the building are used through Escape Building)
	List<WeaponInfo> ItemsOnOffer()
	{
		if (mpCurrentCombat != null)
		{
			return CGameManager.GetCards("Item", mpCurrentCombat.Type);
		}
		if (mpHouseCard.mpStatsCard != null && !mbFlipped)
		{
			return CGameManager.GetCardsFromBack("Item", mpHouseCard.mpStatsCard.Back);
		}
		return CGameManager.RemoveCardsWithEffect(CGameManager.GetCards("Item", string.Empty), "AutoExit");
	}

	string CurrentType()
	{
		if (mpCurrentCombat != null)
		{
			return mpCurrentCombat.Type;
		}
		return mpHouseCard.mpStatsCard != null ? mpHouseCard.mpStatsCard.Type : string.Empty;
	}

	bool HasClimbingGear()
	{
		return CGameManager.GetValidEffects(Equipment, string.Empty, string.Empty, "Climb", string.Empty).Count > 0;
	}

	bool TakesClips(WeaponInfo pItem)
	{
		return pItem.mpEquipment is StatsWeapon && ((StatsWeapon)pItem.mpEquipment).Clips > 0;
	}

	WeaponInfo Reloadable()
	{
		return Equipment.Find(e => e.mnClips > 0 && e.mnWeaponUses < e.mpEquipment.Uses);
	}

	void UseUp(WeaponInfo pItem)
	{
		if (pItem.mpEquipment.Uses > 0)
		{
			pItem.mnWeaponUses--;
		}
	}

	void PlayWeaponSound(StatsEquipmentBase pWeapon)
	{
		CSoundManager.PlaySFX(pWeapon.CardTypes.Contains("Ranged") ? "SFX_Machine_Gun" : "SFX_Chainsaw");
	}

	/// <summary>
	/// Opens the equipment selection screen on the given cards. When it comes back with a card
	/// chosen the roll button is offered (the auto one when there was no choice to make); when it
	/// comes back with none, play returns to where it was.
	/// </summary>
	void OpenSelection(List<WeaponInfo> lCards, EActionType eChosen, EActionType eAuto)
	{
		mePreviousState = PreviousState();
		mpCurrentItem = null;
		mlSelectionActions = new EActionType[] { eChosen, eAuto };
		mbSingleChoice = lCards.Count == 1;

		CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
		pScreen.SetOptions(false, true, true, true, false, EGameState.GS_None);
		pScreen.CardSelect(lCards);
		pScreen.TextInfo = Text("EquipmentSelect_Choose");
		CUIManager.SetActiveScreen("EquipmentSelection");
	}

	// the state before a choice: in a fight the fight, before the card is turned the card, else
	// the end of the card
	EGameState PreviousState()
	{
		if (mpCurrentCombat != null)
		{
			return EGameState.GS_Responce;
		}
		if (mpHouseCard.mpStatsCard != null && !mbFlipped)
		{
			return EGameState.GS_PreAction;
		}
		if (meGameState == EGameState.GS_TrapTool)
		{
			return EGameState.GS_PreAction;
		}
		return EGameState.GS_EndCard;
	}

	/// <summary>
	/// A selection was open and the game screen is back, or an item was chosen on the screen kept
	/// open for it (the remote camera): use what was chosen, or go back.
	/// </summary>
	void SelectionReturned()
	{
		switch (meGameState)
		{
			case EGameState.GS_Ranged:
			case EGameState.GS_MeleeTool:
			case EGameState.GS_Item:
			case EGameState.GS_TrapTool:
				break;
			default:
				return;
		}
		if (mlSelectionActions == null)
		{
			return;
		}
		if (mpCurrentItem == null)
		{
			mlSelectionActions = null;
			GameState = mePreviousState;
			return;
		}

		WeaponInfo pItem = mpCurrentItem;
		EActionType[] lActions = mlSelectionActions;
		mlSelectionActions = null;
		switch (meGameState)
		{
			case EGameState.GS_Ranged:
			case EGameState.GS_MeleeTool:
				SetActions(mbSingleChoice ? lActions[1] : lActions[0]);
				break;
			default:
				UseItem(pItem);
				break;
		}
	}

	/// <summary>
	/// Applies the item's effects that are valid now (the remote camera shows the next cards), uses
	/// up one use and returns to where play was.
	/// </summary>
	void UseItem(WeaponInfo pItem)
	{
		UseUp(pItem);
		CSoundManager.PlaySFX("SFX_Object_Activate");
		CGameManager.InstantiateEffect("FX_Equipment");
		Message("Announcement_ItemUsed", Text(pItem.mpEquipment.Name));

		string sType = (mpCurrentCombat != null || mbFlipped) ? CurrentType() : string.Empty;
		EGameState eNext = mePreviousState;
		foreach (CardEffect pEffect in pItem.mpEquipment.CardEffects)
		{
			if (!CGameManager.IsValidEffectTime(pEffect))
			{
				continue;
			}
			int nValue = CGameManager.GetValue(pEffect.IValue);
			switch (pEffect.IType)
			{
				case "Heal":
					Wounds = Mathf.Min(Wounds + nValue, mpPlayer.mnWoundsMax);
					break;
				case "Cure":
					if (pEffect.IStat == "Poison")
						mpPlayer.mnPoison = Mathf.Max(mpPlayer.mnPoison - nValue, 0);
					else
						mpPlayer.mnRadiation = Mathf.Max(mpPlayer.mnRadiation - nValue, 0);
					break;
				case "Bypass":
					BypassRounds += nValue;
					break;
				case "Disarm":
					if (CGameManager.IsValidEffect(pEffect, sType))
					{
						Message("Announcement_TrapDisarmed");
						eNext = EGameState.GS_EndCard;
					}
					break;
				case "Damage":
					if (mpCurrentCombat != null && CGameManager.IsValidEffect(pEffect, sType))
					{
						StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
						if (DeltDamage(nValue, pEnemy.Class, pEnemy.Type, string.Empty))
						{
							return;
						}
					}
					break;
				case "Reveal":
					CCardSelectScreen pScreen = CUIManager.GetScreen("CardSelect").GetComponent<CCardSelectScreen>();
					pScreen.CardSelect(CGameManager.GetHouseCards(nValue));
					pScreen.SetOptions(false, false, true, eNext);
					pScreen.SetText(Text(pItem.mpEquipment.Name), Text("Announcement_RemoteCamera"));
					CUIManager.SetActiveScreen("CardSelect");
					return;
			}
		}
		GameState = eNext;
	}

	#endregion
}
