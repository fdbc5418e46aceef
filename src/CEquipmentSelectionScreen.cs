/*
 * Runs an equipment picker: a WeaponInfo list handed in through CardSelect is filtered by category
 * code into mlEquipmentAllowed. The result is shown as a two-card carousel that the arrow buttons
 * rotate with wraparound, or as one centred card when only one item passes the filter. Initialise
 * must run first to find the child objects, then SetOptions and CardSelect configure a visit and
 * OnEntry builds the cards. Update handles tapping a card to select or deselect it and holding it
 * to enlarge it, while OnButtonPress handles the category, arrow, cancel and continue buttons. The
 * selection is held as a WeaponInfo, so it survives cards being recreated, and the last confirmed
 * item is remembered in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEquipmentSelectionScreen : CEquipmentBase 
{
	#region Attributes
	//Card Stuff
	private List<string> mlAllowedCodes;
	/// <summary>
	/// Filtered view of mlEquipmentCards, rebuilt by AddCardData; every carousel index refers to
	/// this list.
	/// </summary>
	private List<WeaponInfo> mlEquipmentAllowed;
	/// <summary>
	/// Unfiltered source list; CardSelect replaces it with the caller's list object.
	/// </summary>
	private List<WeaponInfo> mlEquipmentCards;
	/// <summary>
	/// With 4 nodes, nodes 1 and 2 hold the two visible cards and nodes 0 and 3 are where cards
	/// enter and leave, so mpCards gets 4 - 2 = 2 slots.
	/// </summary>
	private int mnNodeNumber = 4;
	/// <summary>
	/// World position an enlarged card came from, used to send it back; only one such position is
	/// held at a time.
	/// </summary>
	private Vector3 mCardStartPosition;
	
	private GameObject mpLeftArrow;
	private GameObject mpRightArrow;
	private GameObject mpCancel;
	private GameObject mpContinue;
	/// <summary>
	/// Position in mlEquipmentAllowed of the item on the first visible card (node 1); it is kept
	/// between visits.
	/// </summary>
	private int mnIndex;
	
	//Selecting a Card
	private EquipmentCard mpSelected;
	/// <summary>
	/// The selected item; cards are matched to it by WeaponInfo, so a recreated card showing the
	/// same item glows again.
	/// </summary>
	private WeaponInfo mpSelectedStats;
	
	//Enlarging a Card
	private float mfEnlargeTimer;
	/// <summary>
	/// Card under the pointer in the current frame, cleared on release.
	/// </summary>
	private EquipmentCard mpPressedCard;
	private bool mbScalePlayed;
	
	//UI Elements
	private UILabel mpTextInfo;	//Text showing how many points are left
	
	/// <summary>
	/// Game state set when Cancel is pressed; Initialise sets GS_None and SetOptions replaces it.
	/// </summary>
	private EGameState meCancelState;
	
	//Cats special case
	bool mbRequiresSelect;
	/// <summary>
	/// Shows or hides the continue button and leaves it disabled either way, so OnEntry or a card
	/// tap has to enable it.
	/// </summary>
	public bool ConfirmEnable
	{
		set
		{
			mpContinue.SetActive(value);
			mpContinue.GetComponent<UIButton>().isEnabled = false;
		}
	}
	
	public bool BackEnable
	{
		set
		{
			mpCancel.SetActive(value);
		}
	}
	
	public string TextInfo
	{
		set
		{
			mpTextInfo.text = value;
		}
	}
	bool mbShowCancel;
	bool mbShowContinue;
	/// <summary>
	/// When true, AlterCodes ignores the category buttons.
	/// </summary>
	bool mbLockToggle;
	
	
	
	/// <summary>
	/// Category buttons Button_Clothing, Button_Device, Button_Gun, Button_HTH, Button_Heavy and
	/// Button_Special, found in Initialise; OnEnable reactivates them and OnEntry sets their
	/// labels.
	/// </summary>
	GameObject mpC, mpD, mpG, mpH, mpW, mpS;
	#endregion	
	
	//---------------------------------------
	//-----------PUBLIC METHODS--------------
	//---------------------------------------
	#region Public Methods
	public override void Initialise()
	{
		base.Initialise();
		
		// Every lookup below uses a fixed child name, so renaming an object in the scene makes
		// FindChild return null and the chained call throw.
		Transform pCards = transform.FindChild( "EquipmentCards" );
		
		mpLeftArrow = pCards.FindChild( "Anchor - Left" ).FindChild( "Button_ArrowLeft" ).gameObject;
		mpRightArrow = pCards.FindChild( "Anchor - Right" ).FindChild( "Button_ArrowRight" ).gameObject;
		mpCancel = pCards.FindChild( "Anchor - BottomLeft" ).FindChild( "Button_Cancel" ).gameObject;
		mpContinue = pCards.FindChild( "Anchor - BottomRight" ).FindChild( "Button_Continue" ).gameObject;
		
		Transform pCenter = pCards.FindChild( "Anchor - Center" );
		
		mpC = pCenter.FindChild( "Button_Clothing" ).gameObject;
		mpD = pCenter.FindChild( "Button_Device" ).gameObject;
		mpG = pCenter.FindChild( "Button_Gun" ).gameObject;
		mpH = pCenter.FindChild( "Button_HTH" ).gameObject;
		mpW = pCenter.FindChild( "Button_Heavy" ).gameObject;
		mpS = pCenter.FindChild( "Button_Special" ).gameObject;
		
		GameObject pPointsInfo = pCenter.FindChild( "Text_EquipmentSelect_PointsInformation" ).gameObject;
		// The points information label is blanked; only Text_EquipmentSelect_Points is kept, and
		// it is set through TextInfo.
		pPointsInfo.GetComponent<UILabel>().text = string.Empty;
		mpTextInfo = pCenter.FindChild( "Text_EquipmentSelect_Points" ).GetComponent<UILabel>();
		
		pCenter = pCenter.FindChild( "Card_Nodes" );
		
		mlEquipmentCards = new List<WeaponInfo>();
		mlEquipmentAllowed = new List<WeaponInfo>();
		mlAllowedCodes = new List<string>();
		
		mpNodes = new Transform[mnNodeNumber];
		for(int i = 0; i < mpNodes.Length; i++)
		{
			// Builds Node_Card_01, Node_Card_02 and so on; the "0" is literal, so this naming only
			// fits up to nine nodes.
			mpNodes[i] = pCenter.FindChild( "Node_Card_0" + (i + 1).ToString() );
		}
		
		mpCenterNode = pCenter.FindChild( "Node_Card_Center" );
		
		mnIndex = 0;
		
		// Two slots for the visible cards: the node count minus the entry and exit nodes.
		mpCards = new GameObject[mpNodes.Length - 2]; 
		
		//Toggle Lock
		mbLockToggle = false;
		
		meCancelState = EGameState.GS_None;
	}
	
	public void OnEnable()
	{
		CSoundManager.SetButtonSFXAll( CSoundManager.SFXVolume );
		mpC.SetActive(true);
		mpD.SetActive(true);
		mpG.SetActive(true);
		mpH.SetActive(true);
		mpW.SetActive(true);
		mpS.SetActive(true);
	}
	
	
	public override void OnEntry()
	{
		// Each entry clears the selection and the category filter; AddCardData may then restore a
		// selection from the single allowed item or from the stored last choice.
		mpSelected = null;
		mpSelectedStats = null;
		AllowAllCodes();
		
		//Localization		
		mpC.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleClothingCode", CLocalisationManager.ETextType.EAllText );
		mpC.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleClothingName", CLocalisationManager.ETextType.EAllText );
		mpD.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleDevicesCode", CLocalisationManager.ETextType.EAllText );
		mpD.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleDevicesName", CLocalisationManager.ETextType.EAllText );
		mpG.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleGunCode", CLocalisationManager.ETextType.EAllText );
		mpG.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleGunName", CLocalisationManager.ETextType.EAllText );
		mpH.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleHtHCode", CLocalisationManager.ETextType.EAllText );
		mpH.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleHtHName", CLocalisationManager.ETextType.EAllText );
		mpW.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleHeavyWeaponCode", CLocalisationManager.ETextType.EAllText );
		mpW.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleHeavyWeaponName", CLocalisationManager.ETextType.EAllText );
		mpS.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleSpecialCode", CLocalisationManager.ETextType.EAllText );
		mpS.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText( "EquipmentSelect_ToggleSpecialName", CLocalisationManager.ETextType.EAllText );
		
		AddCardData();
		
		// When a choice is required, continue starts enabled only if AddCardData picked an item,
		// for example because the stored last selection was found.
		if(mbRequiresSelect)
			mpContinue.GetComponent<UIButton>().isEnabled = mpSelectedStats != null;
		else
			mpContinue.GetComponent<UIButton>().isEnabled = true;
	}
	
	/// <summary>
	/// Configures a visit before OnEntry: lockToggle freezes the category filter, selectContinue
	/// makes continue wait for a selection, and cancelState is the state that Cancel sets.
	/// </summary>
	public void SetOptions(bool lockToggle, bool showConfirm, bool showBack, bool selectContinue, bool alterState, EGameState cancelState)
	{
		mbLockToggle = lockToggle;
		
		mbRequiresSelect = selectContinue;
		mpContinue.SetActive(showConfirm);
		mpContinue.GetComponent<UIButton>().isEnabled = !selectContinue;
		mpCancel.SetActive(showBack);
		
		meCancelState = cancelState;
		
		// A locked filter is reset to all codes here because the category buttons can no longer
		// change it.
		if(mbLockToggle)
			AllowAllCodes();
		
	}
	
	/// <summary>
	/// Places a card showing mlEquipmentAllowed[index] at node and stores it in mpCards[card]; if
	/// newNode is a valid node the card starts moving there, passing destroy to StartMove. With the
	/// default -1 it stays where it is, as in the initial fill.
	/// </summary>
	void CreateCard(int index, int card, int node, int newNode = -1, bool destroy = false)
	{
		GameObject pCard = RecycleCard();
		mpCurrentCards.Add(pCard);

		pCard.transform.FindChild( "Card_Equip" ).FindChild( "Front" ).gameObject.SetActive(false);
		EquipmentCard pStatsCard = pCard.GetComponent<EquipmentCard>();
		
		pCard.transform.parent = transform;
		pCard.transform.localPosition = mpNodes[node].localPosition;
		pCard.transform.localRotation = Quaternion.Euler(0 ,180,0);
		
		if(newNode >= 0 && newNode < mpNodes.Length)
		{
			pStatsCard.StartMove(mpNodes[newNode].localPosition, destroy);
		}
		
		pStatsCard.Initialse();
		
		// With one allowed item every card shows item 0 whatever index is; with none the card gets
		// no data.
		if(mlEquipmentAllowed.Count > 1)
			pStatsCard.SetCardData(mlEquipmentAllowed[index], false);
		else
		if(mlEquipmentAllowed.Count > 0)
			pStatsCard.SetCardData(mlEquipmentAllowed[0], false);
					
		
		// Glow is reapplied by item, and mpSelected is repointed to this new card object when it
		// shows the selected item.
		if(pStatsCard.mpStatsCard != mpSelectedStats)
			pStatsCard.SetGlowState(false);
		else
		{
			pStatsCard.SetGlowState(true);
			mpSelected = pStatsCard;
		}
	 
		mpCards[card] = pCard;
	}
	
	/// <summary>
	/// Shows the only allowed item on one card at the centre node; the card is not put in mpCards,
	/// which the arrow handlers rotate, and AddCardData hides the arrows in this case.
	/// </summary>
	void CreateSingleCard()
	{
		WeaponInfo pWeapon = mlEquipmentAllowed[0];
		GameObject pCard = RecycleCard();
		mpCurrentCards.Add(pCard);
		EquipmentCard pStatsCard = pCard.GetComponent<EquipmentCard>();
		
		pCard.transform.parent = transform;
		pCard.transform.localPosition = mpCenterNode.localPosition;
		pCard.transform.localRotation = Quaternion.Euler(0 ,180,0);

		pStatsCard.Initialse();
		
		pStatsCard.SetCardData(pWeapon, false);
					
		
		if(pWeapon != mpSelectedStats)
			pStatsCard.SetGlowState(false);
		else
		{
			pStatsCard.SetGlowState(true);
			mpSelected = pStatsCard;
		}
	}
    #endregion	
	//---------------------------------------
	//--------END OF PUBLIC METHODS-----------
	//---------------------------------------
	
	//---------------------------------------
	//-----------UNITY METHODS---------------
	//---------------------------------------
	#region Unity Methods
	public void CardSelect(List<WeaponInfo> equipment)
	{
		// Sets the source list for the next AddCardData, so it takes effect when OnEntry runs.
		mlEquipmentCards = equipment;
	}
	
	/// <summary>
	/// Each frame, a press selects or deselects the card under the pointer, holding it for over a
	/// second enlarges it, and holding an enlarged card shrinks it back. A press that starts an
	/// enlarge therefore also toggles the selection first.
	/// </summary>
	void Update()
	{
		//Select Card
		if(Input.GetMouseButtonDown(0))
		{
			//Casts Ray
			Ray ray = CUIManager.mpCamera.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			
			//Collision Detection
			if( Physics.Raycast(ray, out hit) )
			{
				mpPressedCard = hit.collider.gameObject.GetComponent<EquipmentCard>();
				if(mpPressedCard != null)
				{
					// Items are compared rather than card objects, so pressing any card that shows
					// the selected item deselects it.
					if(mpSelectedStats == mpPressedCard.mpStatsCard)
					{
						//We are deselecting
						mpSelected.SetGlowState(false);
						CSoundManager.PlaySFX("SFX_DeSelect", false);
						mpSelected = null;
						mpSelectedStats = null;
						// With a required selection, the continue button follows whether anything
						// is selected.
						if(mbRequiresSelect)
							mpContinue.GetComponent<UIButton>().isEnabled = false;
					}
					else
					{
						if(mpSelected != null)
							{
								mpSelected.SetGlowState(false);
								CSoundManager.PlaySFX("SFX_DeSelect", false);
							}
						if(mbRequiresSelect)
							mpContinue.GetComponent<UIButton>().isEnabled = true;
						mpSelectedStats = mpPressedCard.mpStatsCard;
						mpSelected = mpPressedCard;
						mpSelected.SetGlowState(true);
						
						CSoundManager.PlaySFX("SFX_Select", false);
					}
				}
			}
		}
		
		//Enlarge Card
		if(Input.GetMouseButton(0))
		{
			//Casts Ray
			Ray ray = CUIManager.mpCamera.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			
			//Collision Detection
			if( Physics.Raycast(ray, out hit) )
			{
				mpPressedCard = hit.collider.gameObject.GetComponent<EquipmentCard>();
				if(mpPressedCard != null)
				{
					// The timer grows only on frames where the pointer is over a card that is not
					// enlarged, and it resets only on release, so time held over one card carries
					// over to the next. Past 1 second the card scales toward the centre node;
					// pressing an enlarged card returns it to the saved position.
					if(mpPressedCard.bScaled)
					{
						// mbScalePlayed makes sure each hold scales a card only once, until the
						// button is released.
						if(!mbScalePlayed)
						{
							mpPressedCard.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_Back_OUT");
							mbScalePlayed = true;
							mpPressedCard.bScaled = false;
							mpPressedCard.StartScale(mCardStartPosition);
						}
					}
					else
					if(mfEnlargeTimer > 1)
					{
						if(!mbScalePlayed)
						{
							mpPressedCard.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_Back_IN");
							// Saved before the move so the shrink step can return the card;
							// enlarging a second card overwrites it.
							mCardStartPosition = mpPressedCard.transform.position;
							mbScalePlayed = true;
							mpPressedCard.bScaled = true;
							mpPressedCard.StartScale(mpCenterNode.position);
						}
					}
					else
					mfEnlargeTimer += Time.deltaTime;
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// Release ends the hold, so the next press must wait a full second again and may scale
			// once more.
			mfEnlargeTimer = 0;
			mbScalePlayed = false;
			mpPressedCard = null;
		}
	}
	#endregion
	//---------------------------------------
	//-------------END OF UNITY METHODS------
	//---------------------------------------
	
	//---------------------------------------
	//-------PROTECTED ABSTRACT METHODS------
	//---------------------------------------
	#region Protected Abstract Methods
	public override void OnButtonPress()
	{
		// Routes a UI press by the name of the collider hit under the pointer; names not listed
		// here are ignored.
		Ray ray = CUIManager.mpCamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;
		
		if( Physics.Raycast(ray, out hit) )
		{
			switch(hit.collider.gameObject.name)
			{
				case "Button_Clothing":
				// Each category button narrows the list to one code, unless the filter is locked.
				AlterCodes("C");
				break;
				
				case "Button_Device":
				AlterCodes("D");
				break;
				
				case "Button_Gun":
				AlterCodes("G");
				break;
				
				case "Button_Heavy":
				AlterCodes("W");
				break;
				
				case "Button_HTH":
				AlterCodes("H");
				break;
				
				case "Button_Special":
				AlterCodes("S");
				break;
				
				case "Button_Cancel":
				{
					ReleaseCardData();
					CGameManager.SetGameState(meCancelState);
					CUIManager.SetActiveScreen( "Game", 0.1f, 0.1f, false, false );
					break;
				}
				
				case "Button_Continue":
				{
					ReleaseCardData();
					
					//Special CATS Case
					if(mpSelectedStats != null && mpSelectedStats.mpEquipment.Name == "Item_CATS_Name")
					{
						List<WeaponInfo> catsArray = CGameManager.mpGame.Equipment.FindAll(e => e.mpEquipment.CATS == true);
						CardSelect(catsArray);
						SetOptions(false, true, true, true, true, EGameState.GS_None);
						CGameManager.mpGame.meTargetState = EGameState.GS_EndCard;
						CGameManager.mpGame.meGameState = EGameState.GS_AttachCATS;
						OnEntry();
						break;
					}
					else
					{
						// The selection, which may be null, is passed on before any screen change.
						CGameManager.SetCurrentEquipment(mpSelectedStats);
						
						// With nothing selected play comes back with no item. For the remote
						// camera, the screen stays open and the choice is not stored as the last
						// selection.
						if(mpSelectedStats == null)
							CUIManager.SetActiveScreen( "Game", 0.1f, 0.1f, false, false );
						else if(mpSelectedStats.mpEquipment.Name != "Item_RemoteCamera_Name")
						{
							// AddCardData reads this back to start the carousel at this item next
							// time.
							PlayerPrefs.SetString("Equipment-LastSelection", mpSelectedStats.mpEquipment.Name);
							CUIManager.SetActiveScreen( "Game", 0.1f, 0.1f, false, false );
						}
					}
					break;
				}
				
				case "Button_ArrowRight":
				{
					// mpCards[0] moves out to node 0 with destroy set and BufferCard as its finish
					// callback, mpCards[1] slides to node 1 and into slot 0, and a new card enters
					// from node 3 toward node 2. Example with 5 items and mnIndex 3, so items 3
					// and 4 are shown: mnIndex becomes 4 and the new card shows item 4 + 1 = 5,
					// wrapped to 0.
					for( int i = 0; i < mpCards.Length; i++ )
					{
						GameObject pCard = mpCards[i];
						if(i > 0)
						{
							mpCards[i - 1] = pCard;
							mpCards[i - 1].GetComponent<EquipmentCard>().StartMove(mpNodes[i].localPosition, false);
						}
						else
						{
							pCard.GetComponent<EquipmentCard>().StartMove(mpNodes[i].localPosition, true, new SelectionCard.OnMoveFinish(BufferCard));
						}
					}

					mnIndex += 1;
					if(mnIndex >= mlEquipmentAllowed.Count)
						mnIndex = 0;
					
					//Create a new Card at the end.
					int nCurrentIndex = mnIndex + 1;
					
					if(nCurrentIndex >= mlEquipmentAllowed.Count)
						nCurrentIndex = 0;
					
					CreateCard(nCurrentIndex, mpCards.Length - 1, mpNodes.Length - 1, mpNodes.Length - 2, false);
					
					break;
				}
				
				case "Button_ArrowLeft":
				{
					// Reading from the end lets each card be copied one slot right before its old
					// slot is overwritten. The last card leaves to node 3, the other slides to
					// node 2, and a card for the new mnIndex enters at node 0 toward node 1; with
					// 5 items, an mnIndex of 0 wraps to 4.
					for( int i = mpCards.Length - 1; i >= 0; i-- )
					{
						GameObject pCard = mpCards[i];
						if(i < mpCards.Length - 1)
						{
							mpCards[i + 1] = pCard;
							mpCards[i + 1].GetComponent<EquipmentCard>().StartMove(mpNodes[i + 2].localPosition, false);
						}
						else
						{
							pCard.GetComponent<EquipmentCard>().StartMove(mpNodes[i + 2].localPosition, true, new SelectionCard.OnMoveFinish(BufferCard));
						}
					}
					
					mnIndex -= 1;
					if(mnIndex < 0)
					  mnIndex = mlEquipmentAllowed.Count - 1;
					
					CreateCard(mnIndex, 0, 0, 1, false);
					break;
				}
			}
		}
	}
    #endregion	
	//---------------------------------------
	//-----END OF PROTECTED ABSTRACT METHODS-
	//---------------------------------------
	
	//---------------------------------------
	//------------PRIVATE METHODS------------
	//---------------------------------------
	#region Private Methods
	void AddCardData()
	{
		// Rebuilds the cards from mlEquipmentCards filtered by mlAllowedCodes, with separate
		// handling for no items, one item and several.
		mlEquipmentAllowed.Clear();
		
		//Add to list only the allowed code data
		foreach(WeaponInfo pEquipment in mlEquipmentCards)
		{
			// Membership test: Find returns null, the default for string, when no code matches.
			if(mlAllowedCodes.Find(c => c == pEquipment.mpEquipment.Code) != null)
			{
				mlEquipmentAllowed.Add(pEquipment);
			}
		}
		
		// With nothing allowed, the arrows are hidden and no card is made.
		if(mlEquipmentAllowed.Count == 0)
		{
			mpLeftArrow.SetActive(false);
			mpRightArrow.SetActive(false);
		}
		else
		if(mlEquipmentAllowed.Count == 1)
		{
			mpLeftArrow.SetActive(false);
			mpRightArrow.SetActive(false);
			// A single allowed item is selected automatically.
			mpSelectedStats = mlEquipmentAllowed[0];
			CreateSingleCard();
		}
		else
		{
			// Starts the carousel at the last chosen item if it passes the filter; otherwise
			// mnIndex drops to 0, or keeps its old value when nothing was stored and it is still
			// in the list.
			string lastEquipment = PlayerPrefs.GetString("Equipment-LastSelection", null);
		
			if(!string.IsNullOrEmpty(lastEquipment))
			{
				mnIndex = mlEquipmentAllowed.FindIndex(e => e.mpEquipment.Name == lastEquipment);
				if(mnIndex == -1)
				{
					mnIndex = 0;
				}
				else
				{
					mpSelectedStats = mlEquipmentAllowed[mnIndex];
				}
			}
			else if(mnIndex >= mlEquipmentAllowed.Count)
			{
				mnIndex = 0;
			}
			
			mpLeftArrow.SetActive(true);
			mpRightArrow.SetActive(true);
			// Fills nodes 1 and 2 with consecutive items starting at mnIndex and wrapping; with 2
			// items and mnIndex 1 they show items 1 and 0.
			int nCurrentIndex = mnIndex;
			for(int i = 1; i < mpNodes.Length - 1; i++)
			{
				CreateCard(nCurrentIndex, i - 1, i, -1, false);
				nCurrentIndex++;
				
				if(nCurrentIndex >= mlEquipmentAllowed.Count)
					nCurrentIndex = 0;
			}
		}
	}
	
	/// <summary>
	/// Returns false and changes nothing when locked; otherwise it switches to a one-code filter
	/// and rebuilds the cards.
	/// </summary>
	bool AlterCodes(string code)
	{
		if(mbLockToggle)
			return false;	
		
		mlAllowedCodes.Clear();
		mlAllowedCodes.Add(code);
		ReleaseCardData();
		AddCardData();
		return true;
	}
	
	/// <summary>
	/// Resets the filter to all six codes; the result is always true.
	/// </summary>
	bool AllowAllCodes()
	{
		mlAllowedCodes.Clear();
		mlAllowedCodes.Add("C");
		mlAllowedCodes.Add("D");
		mlAllowedCodes.Add("H");
		mlAllowedCodes.Add("G");
		mlAllowedCodes.Add("W");
		mlAllowedCodes.Add("S");
		return true;
	}
	#endregion
	//---------------------------------------
	//--------END OF PRIVATE METHODS---------
	//---------------------------------------
}
