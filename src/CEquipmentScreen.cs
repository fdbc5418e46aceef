/*
 * Callers set the options and call SetAllowedCodes to lay out the cards. mlSelected outlives each
 * layout, so a card picked earlier shows lit again until ClearSelection or Leave. PointsLeft is
 * worked out every time from the game's EquipmentPoints minus the costs in mlSelected, so nothing
 * is charged until confirm. On confirm the remainder is written back and the bought items go to
 * CGameManager.AddEquipment. UpdateSelection keeps the points label and the confirm button in step
 * after every change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The equipment for sale, one card per item of the allowed codes. A click selects or drops a card
/// while the equipment points cover it; confirm buys the selection and returns to the game in the
/// state given.
/// </summary>
public class CEquipmentScreen : CEquipmentBase
{
	#region Attributes
	private List<string> mlAllowedCodes = new List<string>();
	/// <summary>
	/// Items picked but not yet paid for; PointsLeft subtracts their costs.
	/// </summary>
	private List<StatsEquipmentBase> mlSelected = new List<StatsEquipmentBase>();

	private GameObject mpConfirm;
	private GameObject mpBack;
	private UILabel mpPointsText;

	private EGameState meConfirmState = EGameState.GS_None;
	private bool mbRequireSelection;

	/// <summary>
	/// Shows or hides the confirm button object itself; whether it can be pressed is set by
	/// UpdateSelection.
	/// </summary>
	public bool ConfirmEnable
	{
		set { mpConfirm.SetActive(value); }
	}

	public bool BackEnable
	{
		set { mpBack.SetActive(value); }
	}

	/// <summary>
	/// With a selection required, confirm stays disabled until a card is selected.
	/// </summary>
	public bool RequireSelection
	{
		set
		{
			mbRequireSelection = value;
			// Uses mpConfirm and mpPointsText, so Initialise must have run first.
			UpdateSelection();
		}
	}
	#endregion

	#region Public Methods
	public override void Initialise()
	{
		base.Initialise();

		Transform pCards = transform.FindChild("EquipmentCards");
		mpConfirm = pCards.FindChild("Anchor - BottomRight/Button_Continue").gameObject;
		mpBack = pCards.FindChild("Anchor - BottomLeft/Button_Cancel").gameObject;
		mpPointsText = pCards.FindChild("Anchor - Center/Text_EquipmentSelect_Points").GetComponent<UILabel>();
	}

	public override void OnEntry()
	{
		ReleaseCardData();
	}

	/// <summary>
	/// Lays out a card for every item for sale whose code is allowed.
	/// </summary>
	public void SetAllowedCodes(List<string> lCodes)
	{
		mlAllowedCodes = lCodes;
		ReleaseCardData();

		int nCard = 0;
		foreach (StatsEquipmentBase pEquipment in CStatsManager.GetEquipment)
		{
			if (!mlAllowedCodes.Contains(pEquipment.Code))
			{
				continue;
			}
			// Cards are placed 120 units apart in x, in the order of CStatsManager.GetEquipment,
			// counting allowed items only: the third allowed item sits at x = 240.
			GameObject pCard = RecycleCard();
			mpCurrentCards.Add(pCard);
			pCard.transform.parent = transform;
			pCard.transform.localPosition = new Vector3(nCard * 120, 0, 0);
			nCard++;

			EquipmentCard pStatsCard = pCard.GetComponent<EquipmentCard>();
			pStatsCard.Initialse();
			pStatsCard.SetCardData(new WeaponInfo(pEquipment), true);
			// An item that is already selected starts lit, because the selection outlives the
			// layout.
			pStatsCard.SetGlowState(mlSelected.Contains(pEquipment));
		}
		UpdateSelection();
	}

	public void SetOptions(bool lockToggle, bool showConfirm, bool showBack, EGameState confirmState)
	{
		mpConfirm.SetActive(showConfirm);
		mpBack.SetActive(showBack);
		meConfirmState = confirmState;
	}

	public void ClearSelection()
	{
		mlSelected.Clear();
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
		if (!Physics.Raycast(ray, out hit))
		{
			return;
		}
		EquipmentCard pCard = hit.collider.gameObject.GetComponent<EquipmentCard>();
		if (pCard == null)
		{
			return;
		}

		StatsEquipmentBase pEquipment = pCard.mpStatsCard.mpEquipment;
		// A second click on a selected card drops it and gives its cost back.
		if (mlSelected.Contains(pEquipment))
		{
			mlSelected.Remove(pEquipment);
			pCard.SetGlowState(false);
			CSoundManager.PlaySFX("SFX_DeSelect");
		}
		else if (pEquipment.Cost <= PointsLeft())
		{
			// Reached only when the cost fits: with 10 points and a 6-point item selected, a
			// 5-point item fails and a 4-point item is added here.
			mlSelected.Add(pEquipment);
			pCard.SetGlowState(true);
			CSoundManager.PlaySFX("SFX_Select");
		}
		else
		{
			// the points can't be overspent
			CSoundManager.PlaySFX("SFX_Fail");
		}
		// The label and the confirm button are refreshed after every click, a failed one included.
		UpdateSelection();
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
			case "Button_Continue":
				// Each selected item becomes a WeaponInfo; only weapons also get their clip count.
				List<WeaponInfo> lBought = new List<WeaponInfo>();
				foreach (StatsEquipmentBase pEquipment in mlSelected)
				{
					WeaponInfo pInfo = new WeaponInfo(pEquipment);
					if (pEquipment is StatsWeapon)
					{
						pInfo.mnClips = ((StatsWeapon)pEquipment).Clips;
					}
					lBought.Add(pInfo);
				}
				// The points left are written back before Leave, because Leave clears the
				// selection that PointsLeft subtracts.
				CGameManager.mpGame.EquipmentPoints = PointsLeft();
				CGameManager.AddEquipment(lBought);
				Leave(meConfirmState);
				break;

			case "Button_Cancel":
				// Cancel buys nothing and leaves the points as they were, whatever confirm state
				// SetOptions gave.
				Leave(EGameState.GS_None);
				break;
		}
	}
	#endregion

	#region Private Methods
	void Leave(EGameState eState)
	{
		ClearSelection();
		ReleaseCardData();
		CGameManager.SetGameState(eState);
		CUIManager.SetActiveScreen("Game", 0.1f, 0.1f, false, false);
	}

	int PointsLeft()
	{
		int nPoints = CGameManager.mpGame.EquipmentPoints;
		foreach (StatsEquipmentBase pEquipment in mlSelected)
		{
			nPoints -= pEquipment.Cost;
		}
		return nPoints;
	}

	void UpdateSelection()
	{
		// The localised text's %points is replaced by the points left, e.g. "7".
		mpPointsText.text = CLocalisationManager.GetText("EquipmentSelect_PointsLeft", CLocalisationManager.ETextType.EAllText).Replace("%points", PointsLeft().ToString());
		// Confirm can be pressed when no selection is required or when at least one item is
		// picked.
		mpConfirm.GetComponent<UIButton>().isEnabled = !mbRequireSelection || mlSelected.Count > 0;
	}
	#endregion
}
