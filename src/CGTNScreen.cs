/*
 * Shows a timed splash that moves to the main menu after mfDisplayDuration seconds, using a
 * coroutine started on each enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CGTNScreen : CGameScreen 
{
	public float mfDisplayDuration = 5.0f;
    public bool mbAllowSkip = false;
    public float mfLockedDuration = 0.0f;
	
	private float mfDeltaCounter;
	

	//---------------------------------------
	//-----------PUBLIC METHODS--------------
	//---------------------------------------
	public override void Initialise ()
	{
		
	}
	#region Unity Methods
	void OnEnable()
	{
		mfDeltaCounter = 0f;
		StartCoroutine("TriggerGTNScreen");
	}
	
	void Update()
	{
		mfDeltaCounter += Time.deltaTime;
		// Any key skips to the menu early, but only if skipping is allowed and mfLockedDuration
		// seconds have passed since the enable.
		if(Input.anyKeyDown && mbAllowSkip && mfDeltaCounter >= mfLockedDuration)
			CUIManager.SetActiveScreen( "MainMenu", 0.5f, 1f, false, false );
	}
	
	
    #endregion
	IEnumerator TriggerGTNScreen()
	{
		yield return new WaitForSeconds(mfDisplayDuration);	
		CUIManager.SetActiveScreen( "MainMenu", 0.5f, 1f, false, false );
	}
}
