/*
 * Fills the six help pages with localised text each time the screen is enabled, and hides the
 * tutorial overlay while a game is running. The back button returns to Pause during a game and to
 * About otherwise, while Next only writes a log line.
 */
using UnityEngine;

public class CHelpScreen : CGameScreen
{
	//---------------------------------------
	//-----------PUBLIC METHODS--------------
	//---------------------------------------
	public override void Initialise ()
	{
	}
	
	#region Unity Methods
	void OnEnable()
	{
		CSoundManager.SetButtonSFXAll( CSoundManager.SFXVolume );
        // Labels are found by fixed child names below GUILayer, so each page N needs a Help_Text_N
        // label under Page_N.
        Transform panel = transform.FindChild( "GUILayer" ).FindChild( "Anchor - Center" ).FindChild( "HelpGuide_Contents" );

        panel.FindChild( "Page_1" ).FindChild( "Help_Text_1" ).GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_1", CLocalisationManager.ETextType.EAllText);
        panel.FindChild( "Page_2" ).FindChild( "Help_Text_2" ).GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_2", CLocalisationManager.ETextType.EAllText);
        panel.FindChild( "Page_3" ).FindChild( "Help_Text_3" ).GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_3", CLocalisationManager.ETextType.EAllText);
        panel.FindChild( "Page_4" ).FindChild( "Help_Text_4" ).GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_4", CLocalisationManager.ETextType.EAllText);
        panel.FindChild( "Page_5" ).FindChild( "Help_Text_5" ).GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_5", CLocalisationManager.ETextType.EAllText);
        panel.FindChild( "Page_6" ).FindChild( "Help_Text_6" ).GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_6", CLocalisationManager.ETextType.EAllText);

        // The overlay is looked up only when a game exists, and it is hidden only if it is found
        // under the 2D camera.
        if (CGameManager.mpGame != null)
        {
            if (GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay") != null)
            {
                GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay").gameObject.SetActive(false);
            }
        }
	}
	#endregion
	//---------------------------------------
	//--------END OF PUBLIC METHODS-----------
	//---------------------------------------	
	
	//---------------------------------------
	//-------PROTECTED ABSTRACT METHODS------
	//---------------------------------------
	#region Protected Absttract Methods
	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;
		
		//Collision Detection
		if( Physics.Raycast(ray, out hit) )
		{
			switch(hit.collider.gameObject.name)
			{
                case "Button_Back":
                    // A null mpGame means no game is running, so Back goes to About with slower
                    // fades than the Pause path.
                    if (CGameManager.mpGame == null)
                        CUIManager.SetActiveScreen("About", 0.2f, 0.2f, false, true);
                    else
                        CUIManager.SetActiveScreen("Pause", 0.05f, 0.05f, false, true);
                    break;

				case "Button_Next":
					Debug.Log("Next");
					break;
			}
		}
	}
    #endregion
	//---------------------------------------
	//-----END OF PROTECTED ABSTRACT METHODS-
	//---------------------------------------
}
