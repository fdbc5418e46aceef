using UnityEngine;
using System.Collections;

/// <summary>
/// Main menu screen. Button presses are resolved by raycasting from the UI camera and switching on
/// the name of the collider that was hit.
/// </summary>
public class CMainMenuScreen : CGameScreen
{
    private GameObject mpContinue;
    private GameObject mpLoad;
    private GameObject mpDLC;
    private GameObject mpExit;


    /// <summary>
    /// Looks up buttons by their child names in the prefab. Renaming any of them makes FindChild
    /// return null and this throws.
    /// </summary>
    public override void Initialise()
    {
        Transform tContainer = transform.FindChild("GUILayer");
        mpContinue = tContainer.FindChild("Anchor - Left").FindChild("Button_Continue").gameObject;
        mpLoad = tContainer.FindChild("Anchor - Left").FindChild("Button_Load").gameObject;
        
        mpExit = tContainer.FindChild("Anchor - TopRight").FindChild("Button_Quit").gameObject;

    }

    void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);

        // The quit button is hidden only on iPhone builds.
        mpExit.SetActive(Application.platform != RuntimePlatform.IPhonePlayer);

        bool bSaves = false;
        bool bContinue = false;
        // Both flags start false, so they stay false unless CheckSaves sets them.
        CSaveManager.CheckSaves(ref bSaves, ref bContinue);
        // The buttons are changed a frame later, not here.
        StartCoroutine(DelayedEnable(bSaves, bContinue));

    }

    /// <summary>
    /// This is needed because The UI takes a frame to realise it is inactive
    /// ie: if you wanted to press buttons you wouldn't be able to because it thinks you are already in the screen
    /// </summary>
    /// <param name="bSaves"></param>
    /// <param name="bContinue"></param>
    /// <returns></returns>
    private IEnumerator DelayedEnable(bool bSaves, bool bContinue)
    {
        // Wait one frame before touching the buttons.
        yield return null;  // Frame 2

        // Check the save file and enable disable respectivley
        if (bSaves)
            mpLoad.GetComponent<UIButton>().isEnabled = true;
        else
            mpLoad.GetComponent<UIButton>().isEnabled = false;


        if (bContinue)
            mpContinue.GetComponent<UIButton>().isEnabled = true;
        else
            mpContinue.GetComponent<UIButton>().isEnabled = false;

    }

    public void Update()
    {
    }

    public override void OnButtonPress()
    {
        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
        {
            switch (hit.collider.gameObject.name)
            {
                // Start new game
                case "Button_NewGame":
                    {
                        // Because there might be save data already, Go to the difficulty screen to check if they want to overwrite
                        CUIManager.SetActiveScreen("Difficulty", 0.2f, 0.2f, false, false);
                    }
                    break;
                // Go to the options screen
                case "Button_Options":
                    {
                        CUIManager.SetActiveScreen("Options", 0.2f, 0.2f, false, false);
                    }
                    break;
                case "Button_About":
                    {
                        CUIManager.SetActiveScreen("About", 0.2f, 0.2f, false, false);
                    }
                    break;
                // Go to the load screen
                case "Button_Load":
                    {
                        CUIManager.SetActiveScreen("LoadScreen", 0.2f, 0.2f, false, true);
                        CUIManager.GetScreen("LoadScreen").GetComponent<CLoadScreen>().SetState(EDataState.DS_Load);
                    }
                    break;
                // Continue the latest save
                case "Button_Continue":
                    {
                        // The meta data must be loaded before reading LatestSave. The default of
                        // -1 makes a missing key fail the range check below.
                        CSaveManager.LoadMeta();
                        int nSave = CSaveManager.GetInt("LatestSave", -1);
                        // Only slots 1 to 3 are loaded. Any other value leaves the press with no
                        // effect.
                        if (nSave >= 1 && nSave <= 3)
                            CGameManager.LoadGame(nSave);
                    }
                    break;
                case "Button_Achievements":
                    {
                        CUIManager.SetActiveScreen("Achievement", 0.2f, 0.2f, false, false);
                    } break;
                // Quit the game
                case "Button_Quit":
                    {
                        CConfirmOverlay pOverlay = CUIManager.GetOverlay("Confirm").GetComponent<CConfirmOverlay>();
                        pOverlay.Text = CLocalisationManager.GetText("Quit_WarningApp", CLocalisationManager.ETextType.EAllText);
                        pOverlay.Confirm = new CConfirmOverlay.ConfirmAction(Application.Quit);
                        // The confirm overlay only calls Application.Quit if the player accepts.
                        CUIManager.ShowOverlay("Confirm", -1);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles both the button and its fade effect. The alpha tweens run only while the button is
    /// disabled.
    /// </summary>
    private void ButtonEnable(GameObject pButton, bool isActive)
    {
        // enable button
        pButton.GetComponent<UIButton>().isEnabled = isActive;

        // Enable button effect
        for (int i = 0, nSize = pButton.transform.childCount; i < nSize; i++)
        {
            // Every child is expected to have a TweenAlpha. A child without one makes this null
            // and throws.
            TweenAlpha pTween = pButton.transform.GetChild(i).GetComponent<TweenAlpha>();
            pTween.enabled = !isActive;
        }
    }
}
