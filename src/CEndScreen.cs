/*
 * Shows the end-of-game screen: the outcome text, the outcome image, the score and an optional
 * competition panel, plus buttons that return to the menu or open social media pages in the
 * browser. SetEndText maps an EEndGameType through three parallel switches to a localisation key,
 * a texture name and a social text key, then picks win or lose music. SetScore and
 * SetCompetitionState update the score label and the competition panel. SetScore can overwrite the
 * score text that SetEndText wrote, so the order of these calls decides which text stays. OnEnable
 * refreshes the fixed titles each time the screen appears.
 */
using UnityEngine;

public class CEndScreen : CGameScreen
{
	private string mSocialText;
	private string mEndText;
	private string mEndTexture;
    private GameObject mpBoardPanel;
    private GameObject mpHouseCardObject;

	/// <summary>
	/// These public labels and objects must be assigned in the inspector, because OnEnable and the
	/// setters below use them without null checks.
	/// </summary>
	public UILabel mpSocialMedia;
    public UILabel mpPlayerScore;
    public GameObject mpCompetition;
    public UILabel mpScoreTitle;
    public UILabel mpCompetitionTitle;
    public UILabel mpCompetitionDesc;
    public UILabel mpCompetitionScore;
    public UILabel mpGameOutcomeText;
    public UITexture mpGameOutcomeSprite;

	public CEndScreen ()
	{
	}
	
	public override void Initialise()
	{
	}

    public void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
        // Stops all sound effects so that none carry over onto this screen.
        CSoundManager.StopSFXAll();
        mpScoreTitle.text = CLocalisationManager.GetText("EndGame_IronScoreSubTitle", CLocalisationManager.ETextType.EAllText);
        mpCompetitionTitle.text = CLocalisationManager.GetText("EndGame_IronScoreTitleMain", CLocalisationManager.ETextType.EAllText);      
        mpSocialMedia.text = CLocalisationManager.GetText("SocialMedia_PC", CLocalisationManager.ETextType.EAllText);      
    }

    public override void OnButtonPress()
    {
        Ray lRay;
        RaycastHit lHit;
	
        lRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        // Uses the same raycast selection as the other screens: the name of the first collider
        // under the mouse selects the action, and a miss does nothing.
        if (Physics.Raycast(lRay, out lHit))
        {
            switch (lHit.collider.gameObject.name)
            {
                case "Button_MainMenu":
                    CSceneManager.EnterMenuScene(true);
                    break;
                case "Button_Replay":
                    // Replay uses the same menu-scene entry as Main Menu.
                    CSceneManager.EnterMenuScene(true);
                    break;
                case "Button_Facebook":
                    Application.OpenURL("https://www.facebook.com/ExampleStudio");
                    break;
                case "Button_Twitter":
                    Application.OpenURL("https://twitter.com/examplestudio/");
                    break;
            }
        }
    }
	
	public void SetEndText(EEndGameType endCase, int score)
	{
		mEndTexture = GetEndTexture(endCase);
		mEndText = GetEndText(endCase);
		mSocialText = GetSocialText(endCase);
       
	    // For an end type outside the switches, each of the three mappings above returns
	    // string.Empty.
	    mpGameOutcomeText.text = CLocalisationManager.GetText(mEndText, CLocalisationManager.ETextType.EAllText);
	    // Resources.Load returns null when no asset exists at the path, and the as-cast also
	    // yields null for an asset that is not a Texture.
	    mpGameOutcomeSprite.mainTexture = Resources.Load("Endgame/Textures/" + mEndTexture) as Texture;
        // For example, if the localised text is "Score: %attemptScore" and score is 120, the label
        // reads "Score: 120".
        mpPlayerScore.text = CLocalisationManager.GetText("EndGame_Score", CLocalisationManager.ETextType.EAllText).Replace("%attemptScore", score.ToString());
        // Only win and draw play the win music. Every lose case, and any other value, falls
        // through to the lose music.
        switch(endCase)
        {
            case EEndGameType.win:
            case EEndGameType.draw:
                CSoundManager.PlayMusic("Music_Win", true);
                break;
            default:
                CSoundManager.PlayMusic("Music_Lose", true);
                break;
        }
    }

    public void SetScore(int score, int rank, bool isCompetition=false)
    {
        // In competition mode only the competition description and score are set. The player score
        // label keeps whatever it held before.
        if (isCompetition)
        {
            mpCompetitionDesc.text = CLocalisationManager.GetText("EndGame_StraightText", CLocalisationManager.ETextType.EAllText);
            mpCompetitionScore.text = score.ToString();
            return;
        }
        
        // A positive rank switches to the new-rank text with both placeholders filled. For
        // example, score 500 and rank 3 put 500 in place of %attemptScore and 3 in place of
        // %attemptRank. A rank of zero or below uses the plain score text instead.
        if(rank > 0)
        {
            string lNewRankText = CLocalisationManager.GetText("EndGame_ScoreNewRank", CLocalisationManager.ETextType.EAllText);
            lNewRankText = lNewRankText.Replace("%attemptScore", score.ToString());
            lNewRankText = lNewRankText.Replace("%attemptRank", rank.ToString());
            mpPlayerScore.text = lNewRankText;
        }
        else
        {
            string lStandardText = CLocalisationManager.GetText("EndGame_Score", CLocalisationManager.ETextType.EAllText);
            lStandardText = lStandardText.Replace("%attemptScore", score.ToString());
            mpPlayerScore.text = lStandardText;
        }
    }

    public void SetCompetitionState(bool isActive)
    {
        // Clearing the labels on deactivation stops old competition text from showing when the
        // panel is next activated, unless SetScore fills it again first.
        if(!isActive)
        {
            mpCompetitionDesc.text = string.Empty;
            mpCompetitionScore.text = string.Empty;
        }
        mpCompetition.SetActive(isActive);
    }
	
	/// <summary>
	/// Draw and lose_implosion share the same texture. The names are relative to the
	/// Endgame/Textures/ folder that SetEndText prepends.
	/// </summary>
	public string GetEndTexture(EEndGameType type)
	{
		switch(type)
		{
		case EEndGameType.win:
				return "endgame_02_win";
		case EEndGameType.draw:
				return "endgame_04_implosion";
		case EEndGameType.lose_venom:
				return "endgame_03_venom";
		case EEndGameType.lose_radiation:
				return "endgame_01_radiation";
		case EEndGameType.lose_wounds:
				return "endgame_06_wounds";
		case EEndGameType.lose_slime:
				return "endgame_08_slime";
		case EEndGameType.lose_no_weapon:
				return "endgame_07_no_weapon";
		case EEndGameType.lose_time:
				return "endgame_05_time";
		case EEndGameType.lose_implosion:
				return "endgame_04_implosion";
		default:
    			return string.Empty;
		}
	}
	
	/// <summary>
	/// Returns the localisation key for the outcome message, which SetEndText passes to
	/// CLocalisationManager.GetText.
	/// </summary>
	public string GetEndText(EEndGameType type)
	{
        switch (type)
        {
            case EEndGameType.win:
                return "EndGame_Win";
            case EEndGameType.draw:
                return "EndGame_Draw";
            case EEndGameType.lose_venom:
                return "EndGame_Venom";
            case EEndGameType.lose_radiation:
                return "EndGame_Radiation";
            case EEndGameType.lose_wounds:
                return "EndGame_Wounds";
            case EEndGameType.lose_slime:
                return "EndGame_Slime";
            case EEndGameType.lose_no_weapon:
                return "EndGame_NoWeapon";
            case EEndGameType.lose_time:
                return "EndGame_Time";
            case EEndGameType.lose_implosion:
                return "EndGame_Implosion";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns the social text key for each outcome, which SetEndText stores in mSocialText.
    /// </summary>
    public string GetSocialText(EEndGameType type)
    {
        switch(type)
        {
            case EEndGameType.win:
                return "SocialMedia_Win";
            case EEndGameType.draw:
                return "SocialMedia_Draw";
            case EEndGameType.lose_venom:
                return "SocialMedia_Venom";
            case EEndGameType.lose_radiation:
                return "SocialMedia_Radiation";
            case EEndGameType.lose_wounds:
                return "SocialMedia_Wounds";
            case EEndGameType.lose_slime:
                return "SocialMedia_Slime";
            case EEndGameType.lose_no_weapon:
                return "SocialMedia_NoWeapon";
            case EEndGameType.lose_time:
                return "SocialMedia_Time";
            case EEndGameType.lose_implosion:
                return "SocialMedia_Implosion";
            default:
                return string.Empty;
        }
    }
}
