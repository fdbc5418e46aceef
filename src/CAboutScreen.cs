/*
 * Handles clicks on the about screen by raycasting from the UI camera at the mouse position and
 * acting on the hit object's name: three names switch screens, two open external web pages, and
 * any other name or a miss does nothing.
 */
using UnityEngine;

public class CAboutScreen : CGameScreen 
{
	public override void Initialise()
	{
	}
	
	private void OnEnable()
	{
		// Reapplies the current SFX volume to all buttons each time the screen is enabled.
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
			case "Button_Back":
				CUIManager.SetActiveScreen("MainMenu", 0.2f, 0.2f, false, false);
				break;
				
			case "Button_Credits":
				CUIManager.SetActiveScreen("Credits", 0.2f, 0.2f, false, false);
				break;

			case "Button_Help":
				CUIManager.SetActiveScreen("Help", 0.2f, 0.2f, false, false);
				break;
				
			case "Button_Twitter":
				Application.OpenURL("http://twitter.com/examplestudio");
				break;
				
			case "Button_Facebook":
				Application.OpenURL("https://www.facebook.com/ExampleStudio");
				break;

			default:
				break;
			}
		}
	}
}
