/*
 * Keeps a pool of equipment card objects for a game screen. Initialise loads the card prefab and
 * creates three inactive cards. RecycleCard hands out a buffered card or makes a new one, and
 * BufferCard or ReleaseCardData send cards back to the pool. Initialise must run first, since it
 * creates both lists and the template.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEquipmentBase : CGameScreen 
{
	protected Transform mpCenterNode;
	protected Transform[] mpNodes;
	protected GameObject[] mpCards;

	protected List<GameObject> mpBuffer; //Card prefabs
	protected List<GameObject> mpCurrentCards; //Current card buttons

	protected GameObject mpCardTemplate;


	//---------------------------------------------------------
	// 	Constructor
	//---------------------------------------------------------
	public CEquipmentBase()
	{	
	}

	//---------------------------------------------------------
	// 	Initialise
	//---------------------------------------------------------
	public override void Initialise()
	{
		mpCardTemplate = Resources.Load("Prefabs/Cards/Card_Equip_Parent") as GameObject;
		mpBuffer = new List<GameObject> ();
		mpCurrentCards = new List<GameObject> ();

		mpBuffer.Add (NewCard ());
		mpBuffer.Add (NewCard ());
		mpBuffer.Add (NewCard ());

		for (int i = 0; i < mpBuffer.Count; ++i)
		{
			mpBuffer[i].SetActive(false);
		}
	}

	protected void ReleaseCardData()
	{
		// This loop ends only because BufferCard removes each card from mpCurrentCards.
		while (mpCurrentCards.Count > 0)
		{
			BufferCard (mpCurrentCards[0].GetComponent<SelectionCard>());
		}

		mpCurrentCards.Clear ();
	}

	protected GameObject NewCard()
	{
		GameObject newCard = Instantiate (mpCardTemplate) as GameObject;
		newCard.transform.parent = this.transform;
		return newCard;
	}

	protected GameObject RecycleCard()
	{
		GameObject card;

		// The oldest buffered card is reused first and is reactivated before it leaves the pool.
		if (mpBuffer.Count > 0)
		{
			card = mpBuffer [0];
			card.SetActive(true);
			mpBuffer.RemoveAt (0);
		}
		else
		{
			//No cards left, create a new one
			card = NewCard();
		}

		return card;
	}

	protected void BufferCard(SelectionCard card)
	{
		card.Reset ();
		card.Destroy ();
		// Remove leaves the list unchanged when the card is not in it.
		mpCurrentCards.Remove (card.gameObject);
		mpBuffer.Add (card.gameObject);
		card.gameObject.SetActive (false);
	}
}
