/*
 * Initialise finds one button for each EActionType value under the bottom anchor and wires it to
 * DoAction. SetActions later shows only the actions the game allows. Update rewrites the stat
 * labels every frame from CGameManager.mpGame while a game with a player exists. OnButtonPress
 * handles pause, which passes the save permission to the Pause screen, and equipment, which opens
 * EquipmentSelection on a new list of the held equipment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game screen ("Game"): the player's stats, the board, one button per action (named after
/// it, e.g. AT_Continue) that calls CGameManager.DoAction, and the pause and equipment buttons.
/// </summary>
public class CInGameScreen : CGameScreen
{
	#region Attributes
	private Dictionary<EActionType, GameObject> mpActionButtons = new Dictionary<EActionType, GameObject>();
	private Transform mpStats;
	#endregion

	#region Public Methods
	public override void Initialise()
	{
		Transform pActions = transform.FindChild("GUILayer/Anchor - Bottom");
		// Every EActionType value needs a child named after it under the bottom anchor, since
		// FindChild is used without a null check.
		foreach (EActionType eAction in System.Enum.GetValues(typeof(EActionType)))
		{
			// Copied on each pass, so that each click handler keeps its own action.
			EActionType eButtonAction = eAction;
			GameObject pButton = pActions.FindChild(eAction.ToString()).gameObject;
			UIEventListener.Get(pButton).onClick += delegate(GameObject go) { CGameManager.DoAction(eButtonAction); };
			// Every button starts hidden until SetActions shows it.
			pButton.SetActive(false);
			mpActionButtons[eAction] = pButton;
		}
		mpStats = transform.FindChild("GUILayer/Anchor - Top");
		transform.FindChild("GUILayer/Anchor - TopLeft/Button_Pause");
		transform.FindChild("GUILayer/Anchor - TopRight/Button_Equipment");
	}

	/// <summary>
	/// Shows the buttons of the given actions only, each labelled from mActionNameLookup.
	/// </summary>
	public void SetActions(List<EActionType> lActions)
	{
		// Buttons of actions missing from the list are hidden, so each call replaces the whole set
		// shown before.
		foreach (KeyValuePair<EActionType, GameObject> pair in mpActionButtons)
		{
			bool bShow = lActions.Contains(pair.Key);
			pair.Value.SetActive(bShow);
			if (bShow)
			{
				// The label key is looked up by the action's enum number in mActionNameLookup, so
				// that table has to follow the enum's order.
				pair.Value.transform.FindChild("Label").GetComponent<UILabel>().text = CLocalisationManager.GetText(CGameManager.mActionNameLookup[(int)pair.Key], CLocalisationManager.ETextType.EAllText);
			}
		}
	}
	#endregion

	#region Unity Methods
	// the message box shows over the board
	public override void OnEntry()
	{
		CUIManager.ShowOverlay("MessageBox");
	}

	void OnEnable()
	{
		// Button sounds are set to the current SFX volume each time the screen is enabled.
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}

	void Update()
	{
		CGame pGame = CGameManager.mpGame;
		if (pGame != null && pGame.mpPlayer != null)
		{
			SetStat("Text_Time", pGame.GameTime);
			SetStat("Text_Wounds", pGame.Wounds);
			SetStat("Text_Endurance", pGame.Endurance);
			SetStat("Text_HtH", pGame.HtH);
			SetStat("Text_Marksman", pGame.Marksman);
			SetStat("Text_Reflex", pGame.Reflex);
			SetStat("Text_Points", pGame.EquipmentPoints);
			SetStat("Text_Score", pGame.GameScore);
			SetStat("Text_Poison", pGame.mpPlayer.mnPoison);
			SetStat("Text_Radiation", pGame.mpPlayer.mnRadiation);
		}
	}
	#endregion

	#region Protected Methods
	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit))
		{
			return;
		}
		switch (hit.collider.gameObject.name)
		{
			case "Button_Pause":
				CGameManager.SetPaused(true);
				// saving is allowed only at a save point
				CUIManager.GetScreen("Pause").GetComponent<CPauseScreen>().IsSaveEnabled = CGameManager.mpGame.mbSaveEnabled;
				CUIManager.SetActiveScreen("Pause", 0.05f, 0.05f, false, false);
				break;

			case "Button_Equipment":
				// a look at what is held
				CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
				pScreen.SetOptions(false, false, true, false, false, EGameState.GS_None);
				// A new list is passed, not the game's own Equipment collection.
				pScreen.CardSelect(new List<WeaponInfo>(CGameManager.mpGame.Equipment));
				pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_Held", CLocalisationManager.ETextType.EAllText);
				CUIManager.SetActiveScreen("EquipmentSelection");
				break;
		}
	}
	#endregion

	#region Private Methods
	void SetStat(string labelName, int nValue)
	{
		// The label shows its own name without the first five characters ("Text_"), then the
		// value: Text_Wounds with 3 shows "Wounds 3".
		mpStats.FindChild(labelName).GetComponent<UILabel>().text = labelName.Substring(5) + " " + nValue;
	}
	#endregion
}
