using UnityEngine;

/// <summary>
/// An equipment card of the selection and equipment screens, showing a WeaponInfo. The card
/// object takes the equipment's name, so it can be picked by it.
/// </summary>
public class EquipmentCard : SelectionCard
{
	public WeaponInfo mpStatsCard;
	public bool bScaled;

	public void Initialse()
	{
		bScaled = false;
		mpStatsCard = null;
		transform.localScale = Vector3.one;
		SetGlowState(false);
	}

	/// <summary>
	/// Writes the card's texts: name, type, uses and clips, and its cost when it is for sale.
	/// </summary>
	public void SetCardData(WeaponInfo pInfo, bool bShowCost)
	{
		mpStatsCard = pInfo;
		StatsEquipmentBase pEquipment = pInfo.mpEquipment;
		gameObject.name = pEquipment.Name;

		Transform pBack = transform.FindChild("Card_Equip/Back");
		pBack.FindChild("Text_Name").GetComponent<UILabel>().text = CLocalisationManager.GetText(pEquipment.Name, CLocalisationManager.ETextType.EAllText);
		StatsEquipmentType pType = CStatsManager.GetEquipmentTypeFromCode(pEquipment.Code);
		pBack.FindChild("Text_Type").GetComponent<UILabel>().text = (pType == null) ? string.Empty : CLocalisationManager.GetText(pType.Name, CLocalisationManager.ETextType.EAllText);

		string sUses = string.Empty;
		if (pEquipment.Uses > 0)
		{
			sUses = pInfo.mnWeaponUses + "/" + pEquipment.Uses;
			if (pInfo.mnClips > 0)
			{
				sUses += " +" + pInfo.mnClips;
			}
		}
		if (pInfo.mbCats)
		{
			sUses += " CATS";
		}
		pBack.FindChild("Text_Uses").GetComponent<UILabel>().text = sUses;
		pBack.FindChild("Text_Cost").GetComponent<UILabel>().text = bShowCost ? pEquipment.Cost.ToString() : string.Empty;
	}

	public void SetGlowState(bool bGlow)
	{
		transform.FindChild("Card_Equip/Glow").gameObject.SetActive(bGlow);
	}
}
