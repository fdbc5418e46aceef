/*
 * The caller fills the screen with CardSelect and then sets SetOptions and SetText. Update turns a
 * left click on one of the shown cards into the single selection. OnButtonPress then either makes
 * that card the combat and goes to the game's target state, or goes back to the cancel state.
 * mlCards and mpSelected are shared by these methods, and confirm stays disabled until Update has
 * set mpSelected.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows house cards, Card_1 to Card_N: the enemies of a fight to pick the target from, or the next
/// cards of the deck to look at. Confirm sets the picked card as the combat target.
/// </summary>
public class CCardSelectScreen : CGameScreen
{
	#region Attributes
	private Transform mpCards;
	private GameObject mpConfirm;
	private GameObject mpBack;
	private UILabel mpTitle;
	private UILabel mpText;

	/// <summary>
	/// The cards shown now; a click on any card object outside this list is ignored.
	/// </summary>
	private List<HouseCard> mlCards = new List<HouseCard>();
	private HouseCard mpSelected;
	/// <summary>
	/// The state Button_Cancel goes to; it is set by SetOptions and stays GS_None until then.
	/// </summary>
	private EGameState meCancelState = EGameState.GS_None;
	#endregion

	#region Public Methods
	public override void Initialise()
	{
		Transform pCenter = transform.FindChild("GUILayer/Anchor - Center");
		mpCards = pCenter.FindChild("Cards");
		mpTitle = pCenter.FindChild("Text_Title").GetComponent<UILabel>();
		mpText = pCenter.FindChild("Text_Info").GetComponent<UILabel>();
		mpConfirm = transform.FindChild("GUILayer/Anchor - BottomRight/Button_Continue").gameObject;
		mpBack = transform.FindChild("GUILayer/Anchor - BottomLeft/Button_Cancel").gameObject;
	}

	public void CardSelect(List<StatsCardBase> lCards)
	{
		// Cards from an earlier call are hidden first, so a shorter list leaves no old card
		// showing.
		foreach (HouseCard pCard in mlCards)
		{
			pCard.gameObject.SetActive(false);
		}
		mlCards.Clear();
		// The selection is cleared with every new list, which is why confirm is disabled at the
		// end.
		mpSelected = null;

		for (int i = 0; i < lCards.Count; i++)
		{
			// The i-th card fills the slot Card_(i+1), so there must be at least as many slots as
			// cards; e.g. three enemies use Card_1 to Card_3.
			GameObject pObject = mpCards.FindChild("Card_" + (i + 1)).gameObject;
			pObject.SetActive(true);
			HouseCard pCard = pObject.GetComponent<HouseCard>();
			// A slot without a HouseCard gets one once and keeps it for later calls.
			if (pCard == null)
			{
				pCard = pObject.AddComponent<HouseCard>();
			}
			pCard.mpStatsCard = lCards[i];
			pCard.Show(true);
			pCard.SetGlowState(false);
			mlCards.Add(pCard);
		}
		mpConfirm.GetComponent<UIButton>().isEnabled = false;
	}

	public void SetOptions(bool lockToggle, bool showConfirm, bool showBack, EGameState cancelState)
	{
		mpConfirm.SetActive(showConfirm);
		mpBack.SetActive(showBack);
		meCancelState = cancelState;
	}

	public void SetText(string title, string text)
	{
		mpTitle.text = title;
		mpText.text = text;
	}
	#endregion

	#region Unity Methods
	void Update()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			HouseCard pCard = hit.collider.gameObject.GetComponent<HouseCard>();
			// The Contains check keeps hidden cards and cards of other screens from being picked.
			if (pCard != null && mlCards.Contains(pCard))
			{
				// Only one card glows at a time: the one picked before is dimmed.
				if (mpSelected != null)
				{
					mpSelected.SetGlowState(false);
				}
				mpSelected = pCard;
				pCard.SetGlowState(true);
				mpConfirm.GetComponent<UIButton>().isEnabled = true;
				CSoundManager.PlaySFX("SFX_Select");
			}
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
		// Buttons are told apart by the name of the object the ray hits first.
		switch (hit.collider.gameObject.name)
		{
			case "Button_Continue":
				// The order is fixed: first the picked card becomes the combat, then the card
				// message is set, then the state in meTargetState.
				CGameManager.SetCurrentCombat(mpSelected.mpStatsCard);
				CGameManager.mpGame.SetCardMessage();
				CGameManager.SetGameState(CGameManager.mpGame.meTargetState);
				CUIManager.SetActiveScreen("Game", 0.5f, 0.5f, false, false);
				break;

			case "Button_Cancel":
				// Cancel leaves mpSelected as it is; the next CardSelect clears it.
				CGameManager.SetGameState(meCancelState);
				CUIManager.SetActiveScreen("Game", 0.5f, 0.5f, false, false);
				break;
		}
	}
	#endregion
}
