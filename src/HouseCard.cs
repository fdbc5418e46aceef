using UnityEngine;

/// <summary>
/// A house card on the board or on the card select screen: shows its StatsCardBase face up, or
/// only its back.
/// </summary>
public class HouseCard : MonoBehaviour
{
	public StatsCardBase mpStatsCard;

	public void Show(bool bFaceUp)
	{
		UILabel pName = transform.FindChild("Text_Name").GetComponent<UILabel>();
		UILabel pDescription = transform.FindChild("Text_Description").GetComponent<UILabel>();
		if (mpStatsCard == null)
		{
			pName.text = string.Empty;
			pDescription.text = string.Empty;
		}
		else if (bFaceUp)
		{
			pName.text = CLocalisationManager.GetText(mpStatsCard.Name, CLocalisationManager.ETextType.EAllText);
			pDescription.text = CLocalisationManager.GetText(mpStatsCard.Description, CLocalisationManager.ETextType.EAllText);
		}
		else
		{
			pName.text = CLocalisationManager.GetText("HouseCard_FaceDown", CLocalisationManager.ETextType.EAllText);
			pDescription.text = mpStatsCard.Back;
		}
	}

	public void SetGlowState(bool bGlow)
	{
		transform.FindChild("Glow").gameObject.SetActive(bGlow);
	}
}
