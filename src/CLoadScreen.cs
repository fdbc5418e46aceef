/*
 * Serves as both the save screen and the load screen for three slots, with SetState choosing the
 * mode, title and slot labels before use. A slot button records the slot number and then loads
 * from it, playing a fail sound when the slot is empty, or saves to it. An existing save is only
 * overwritten after confirmation in the Confirm overlay. Back returns to Pause during a game and
 * to the main menu otherwise.
 */
using UnityEngine;

public class CLoadScreen : CGameScreen 
{
	/// <summary>
	/// Slot number from 1 to 3, so its label is mpSlots[mnCurrentSlot - 1]; SetState resets it to
	/// -1.
	/// </summary>
	private int					mnCurrentSlot;
	private EDataState			meState;
	private UILabel[]			mpSlots;
	private UILabel				mpTitle;
	
	//---------------------------------------
	//-----------PUBLIC METHODS--------------
	//---------------------------------------
    #region Public Methods
	public override void Initialise ()
	{
		Transform guiLayer = transform.FindChild( "GUILayer" );
		Transform center = guiLayer.FindChild( "Anchor - Center" );
		
		mpSlots = new UILabel[3];
		mpSlots[0] = center.transform.FindChild( "Button_Save_01" ).FindChild( "Text_Save_Slot_01" ).gameObject.GetComponent<UILabel>();
		mpSlots[1] = center.transform.FindChild( "Button_Save_02" ).FindChild( "Text_Save_Slot_02" ).gameObject.GetComponent<UILabel>();
		mpSlots[2] = center.transform.FindChild( "Button_Save_03" ).FindChild( "Text_Save_Slot_03" ).gameObject.GetComponent<UILabel>();
		
		mpTitle = guiLayer.FindChild("Anchor - Top").FindChild("Text_load_Title").GetComponent<UILabel>();
	}
	#endregion
	//---------------------------------------
	//--------END OF PUBLIC METHODS-----------
	//---------------------------------------
	
	#region Unity Methods
    private void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
    }
    #endregion
	//---------------------------------------
	//-------PROTECTED ABSTRACT METHODS------
	//---------------------------------------
	#region Protected Abstract Methods
	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;
		
		//Collision Detection
		if( Physics.Raycast(ray, out hit) )
		{
			switch(hit.collider.gameObject.name)
			{
				case "Button_Save_01":
				{
					mnCurrentSlot = 1;
					break;
				}
				
				case "Button_Save_02":
				{
					mnCurrentSlot = 2;
					break;	
				}
				
				case "Button_Save_03":
				{
					mnCurrentSlot = 3;
					break;
				}
				
				case "Button_Back":
				{
					if(CGameManager.mpGame != null)
						CUIManager.SetActiveScreen( "Pause", 0.05f, 0.05f, false, true );
					else
						CUIManager.SetActiveScreen( "MainMenu", 0.2f, 0.2f, false, true );
					
					// Back and unknown names return here, so only the three slot buttons reach the
					// save or load code below.
					return;
				}
				
				default:
					return;
			}
			
			if(meState == EDataState.DS_Load)
			{
				//Load
				if(CSaveManager.SaveExists(mnCurrentSlot))
                    CGameManager.LoadGame(mnCurrentSlot);
				else
					CSoundManager.PlaySFX("SFX_Fail", false);
			}
			else
			{
				//Save
				if(CSaveManager.SaveExists(mnCurrentSlot))
				{
					CConfirmOverlay pOverlay = CUIManager.GetOverlay("Confirm").GetComponent<CConfirmOverlay>();
					// OverwriteSlot runs only if the player confirms, and it saves to whatever
					// mnCurrentSlot holds at that moment.
					pOverlay.Confirm = OverwriteSlot;
					pOverlay.ConfirmText = CLocalisationManager.GetText("Save_Yes", CLocalisationManager.ETextType.EAllText);
					pOverlay.CancelText = CLocalisationManager.GetText("Save_No", CLocalisationManager.ETextType.EAllText);
					pOverlay.Text = CLocalisationManager.GetText("Save_Warning", CLocalisationManager.ETextType.EAllText);
					CUIManager.ShowOverlay("Confirm");
				}
				else
				{
					CGameManager.SaveGame(mnCurrentSlot);
					// Relabels the new save by replacing %saveNumber with the slot number, for
					// example 2 for slot 2; an overwritten slot already carries this label.
					mpSlots[mnCurrentSlot - 1].text = CLocalisationManager.GetText("Save_SlotName", CLocalisationManager.ETextType.EAllText).Replace("%saveNumber", mnCurrentSlot.ToString());
				}
			}
		}
	}
    #endregion
	//---------------------------------------
	//-----END OF PROTECTED ABSTRACT METHODS-
	//---------------------------------------
	
	//Sets the Screen into save or load mode.
    #region Public Methods
	public void SetState(EDataState eState)
	{
		meState = eState;
		mnCurrentSlot = -1;
		
		if(eState == EDataState.DS_Load)
		{
			mpTitle.text = CLocalisationManager.GetText("Load_Title", CLocalisationManager.ETextType.EAllText);
		}
		else
		{
			mpTitle.text = CLocalisationManager.GetText("Save_Title", CLocalisationManager.ETextType.EAllText);
		}
		
		// Slots are numbered from 1 for CSaveManager but stored from 0 in mpSlots.
		for(int i = 1; i <= 3; i++)
		{
			if(CSaveManager.SaveExists(i))
			{
				mpSlots[i-1].text = CLocalisationManager.GetText("Save_SlotName", CLocalisationManager.ETextType.EAllText).Replace("%saveNumber", i.ToString());
			}
			else
			{
				mpSlots[i-1].text = CLocalisationManager.GetText("Save_Empty", CLocalisationManager.ETextType.EAllText);
			}
		}
	}

	public void OverwriteSlot()
	{
		CGameManager.SaveGame(mnCurrentSlot);
	}
	#endregion
}
