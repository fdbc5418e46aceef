using UnityEngine;

/// <summary>
/// Asks the player to confirm: the confirm button runs Confirm and closes the overlay, the cancel
/// button only closes it.
/// </summary>
public class CConfirmOverlay : CGameScreen
{
	public delegate void ConfirmAction();

	public ConfirmAction Confirm;

	private UILabel mpText;
	private UILabel mpConfirmText;
	private UILabel mpCancelText;

	public string Text
	{
		set { mpText.text = value; }
	}

	public string ConfirmText
	{
		set { mpConfirmText.text = value; }
	}

	public string CancelText
	{
		set { mpCancelText.text = value; }
	}

	public override void Initialise()
	{
		Transform pCenter = transform.FindChild("GUILayer/Anchor - Center");
		mpText = pCenter.FindChild("Text_Confirm").GetComponent<UILabel>();
		mpConfirmText = pCenter.FindChild("Button_Confirm/Label").GetComponent<UILabel>();
		mpCancelText = pCenter.FindChild("Button_Cancel/Label").GetComponent<UILabel>();
		OnExit();
	}

	/// <summary>
	/// The button texts go back to Yes and No each time, for callers that set only the question.
	/// </summary>
	public override void OnExit()
	{
		mpConfirmText.text = CLocalisationManager.GetText("Confirm_Yes", CLocalisationManager.ETextType.EAllText);
		mpCancelText.text = CLocalisationManager.GetText("Confirm_No", CLocalisationManager.ETextType.EAllText);
	}

	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			switch (hit.collider.gameObject.name)
			{
				case "Button_Confirm":
					CUIManager.HideOverlay(name);
					if (Confirm != null)
					{
						Confirm();
					}
					break;

				case "Button_Cancel":
					CUIManager.HideOverlay(name);
					break;
			}
		}
	}
}
