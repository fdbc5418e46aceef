using UnityEngine;

/// <summary>
/// One die of the dice box (Dice_Roller_N): shows the face rolled until the dice are reset.
/// </summary>
public class DiceRoller : MonoBehaviour
{
	public void SetDice(int nValue, bool bAnimate)
	{
		gameObject.SetActive(true);
		GetComponent<UISprite>().spriteName = "Dice_" + nValue;
		transform.FindChild("Text_Value").GetComponent<UILabel>().text = nValue.ToString();
		if (bAnimate)
		{
			animation.Play();
		}
		if (!CGameManager.DiceRolled.Contains(transform))
		{
			CGameManager.DiceRolled.Add(transform);
		}
	}

	public void HideDice()
	{
		gameObject.SetActive(false);
	}
}
