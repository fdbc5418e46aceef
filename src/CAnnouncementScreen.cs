/*
 * Raycasts clicks on the announcement screen and only logs which of its two buttons, cancel or
 * continue, was hit; no screen change follows, and other hits are ignored.
 */
using UnityEngine;

public class CAnnouncementScreen : CGameScreen 
{
	public override void Initialise()
	{
	}
	
	private void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}

	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit; 
			
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			switch(hit.collider.gameObject.name)
			{
			case "Button_Cancel":
				Debug.Log("Cancel");
				break;

			case "Button_Continue":
				Debug.Log("Continue");
				break;
			}
		}
	}
}
