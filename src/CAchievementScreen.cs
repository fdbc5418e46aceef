/*
 * Shows the player's per-difficulty scores and up to three achievement entries. Initialise finds
 * two locators and creates the entry list, so it must run before OnEntry. OnEntry rebuilds the
 * entries through SetupAchievements each time the screen is entered. OnEnable fills the score
 * labels separately, and OnButtonPress only handles the return to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class CAchievementScreen : CGameScreen 
{
	List<GameObject> mpAchievements;

	GameObject mpLocator1;	//the center of everything
	GameObject mpLocator2; //different target to aim for

	public UILabel mpTitleScore;
	public UILabel mpEasyScore;
	public UILabel mpMediumScore;
	public UILabel mpHardScore;

	public override void OnEntry()
	{
		base.OnEntry();
		SetupAchievements();

	}

	public override void Initialise()
	{
		// Both locators are found by fixed child paths, and the gap between them sets the vertical
		// spacing of the entries.
		mpLocator1 = transform.FindChild("GUILayer").FindChild("Anchor - Center").FindChild("Achievement01Locator").gameObject;
		mpLocator2 = transform.FindChild("GUILayer").FindChild("Anchor - Center").FindChild("Achievement02Locator").gameObject;
		mpAchievements = new List<GameObject>();

	}
	
	public void SetupAchievements()
	{
		// the entries of an earlier visit go, so they don't pile up
		foreach (GameObject pOld in mpAchievements)
			Destroy(pOld);
		mpAchievements.Clear();

		//loop through the loop through the achievement list
		int achievmentNum = CAchievementManager.GetAchievementNum ();
		// Only the first three achievements are shown, even when the manager reports more.
		for (int i = 0; i < achievmentNum && i < 3; ++i) 
		{
			//load the prefab
			Object prefab = Resources.Load ("Prefabs/Achievements/Achievement");
			GameObject achievement = Instantiate(prefab) as GameObject;

			// Spacing is the y gap between the two locators: with locator1 at y 0 and locator2 at
			// y -120, entries land at 0, -120 and -240.
			float offset = mpLocator2.transform.localPosition.y - mpLocator1.transform.localPosition.y;

			// A failed instantiate skips the entry, but i still advances, so the remaining entries
			// keep their own slots.
			if (achievement != null) 
			{
				//Grab achievement
				AchievementInfo backend = CAchievementManager.GetAchievement(i);
				Vector3 localPosition = Vector3.zero;
				localPosition.y = (i *  offset);
				
				// Entries are parented to the first locator so that localPosition is measured from
				// it, and scale is set back to one after reparenting.
				achievement.transform.parent = mpLocator1.transform;
				achievement.transform.localPosition = localPosition;
				achievement.transform.localScale = Vector3.one;
				
				//set Title
				achievement.transform.FindChild("Text_Achievement_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText(backend.mpAchievement.Name, CLocalisationManager.ETextType.EAllText);
				//set description
				string descrip = CLocalisationManager.GetText(backend.mpAchievement.Description, CLocalisationManager.ETextType.EAllText);
				achievement.transform.FindChild("Text_Achievement_Description").GetComponent<UILabel>().text = descrip;

				//set image
				UISprite imageSprite = achievement.transform.FindChild("Image_Achievement").GetComponent<UISprite>();
				if (backend.IsCompleted)
				{
					imageSprite.spriteName = backend.mpAchievement.ImageComplete;
				}
				else
				{
					imageSprite.spriteName = backend.mpAchievement.Image;
				}
				// Tells the UI library that the sprite changed, so the new sprite name is drawn.
				imageSprite.MarkAsChanged();
				
				//add it to the list, so you can use it later.
				mpAchievements.Add (achievement);
			}

			
		}
	}
	
	private void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);

		//put in score
		mpTitleScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreTitle",CLocalisationManager.ETextType.EAllText);
		// Each localised string carries a %score token, which is replaced by the matching
		// CGameManager score.
		mpEasyScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreResultEasy",CLocalisationManager. ETextType.EAllText).Replace("%score", CGameManager.mnEasyScore.ToString());
		mpMediumScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreResultMedium", CLocalisationManager.ETextType.EAllText).Replace("%score", CGameManager.mnMediumScore.ToString());
		mpHardScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreResultHard",CLocalisationManager.ETextType.EAllText).Replace("%score", CGameManager.mnHardScore.ToString());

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
				
			default:
				break;
			}

		}
	}
}
