/*
 * Runs the pause menu, routing raycast hits on named buttons to resume, help, options, save or
 * quit. The save flag, set from outside through IsSaveEnabled, reaches the save button only in
 * OnEnable, so a change made while the screen is shown takes effect on the next enable. In the
 * tutorial confirm state the tutorial overlay is hidden on enable and shown again on disable.
 */
using UnityEngine;

public class CPauseScreen : CGameScreen
{
    private UIButton mpSave;
    private bool mbSaveEnabled;

    public bool IsSaveEnabled
    {
        set { mbSaveEnabled = value; }
        get { return mbSaveEnabled; }
    }

    // Use this for initialization
    public override void Initialise()
    {
        mpSave = transform.FindChild("GUILayer/Anchor - Center/Button_Save").GetComponent<UIButton>();
    }

    void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
        
        // Unlike OnDisable, this reads CGameManager.mpGame without a null check, so a game must
        // exist whenever this screen is enabled.
        if (CGameManager.mpGame.GameState == EGameState.GS_TutorialConfirm)
        {
            Transform tut = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay");
            if (tut != null)
                tut.gameObject.SetActive(false);
        }

        // Enable the save button if saving is allowed
        mpSave.isEnabled = mbSaveEnabled;
    }

    public override void OnButtonPress()
    {
        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
        {
            switch (hit.collider.gameObject.name)
            {
                // Go back to game
                case "Button_Back":
                    {
                        CGameManager.SetPaused(false);
                        CUIManager.SetActiveScreen("Game", 0.5f, 0.5f, false, false);
                        break;
                    }
                case "Button_Help":
                    {
                        CUIManager.SetActiveScreen("Help", 0.5f, 0.5f, false, false);

                        break;
                    }
                // Quit the current game and return to main menu
                case "Button_Quit":
                    {
                        CConfirmOverlay pOverlay = CUIManager.GetOverlay("Confirm").GetComponent<CConfirmOverlay>();
                        pOverlay.Text = CLocalisationManager.GetText("Quit_WarningApp", CLocalisationManager.ETextType.EAllText);
                        // The confirm overlay runs CGameManager.QuitGame only if the player
                        // confirms; until then the game stays paused on this screen.
                        pOverlay.Confirm = new CConfirmOverlay.ConfirmAction(CGameManager.QuitGame);
                        CUIManager.ShowOverlay("Confirm", -1);
                        break;
                    }
                // Save the game
                case "Button_Save":
                    {
                        // The load screen is reused for saving: once it is made active, SetState
                        // puts it into DS_Save mode.
                        CUIManager.SetActiveScreen("LoadScreen", 0.05f, 0.05f, false, true);
                        CUIManager.GetScreen("LoadScreen").GetComponent<CLoadScreen>().SetState(EDataState.DS_Save);
                        break;
                    }
                case "Button_Options":
                    {
                        CUIManager.SetActiveScreen("Options", 0.05f, 0.05f, false, true);
                        break;
                    }
            }
        }

    }

    // In case player quits without managing buttons
    void OnDisable()
    {
        // Checks mpGame for null before reading its state, then restores the tutorial overlay that
        // OnEnable hid in the same state.
        if (CGameManager.mpGame != null)
        {
            if (CGameManager.mpGame.GameState == EGameState.GS_TutorialConfirm)
            {
                Transform tut = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay");
                if (tut != null)
                    tut.gameObject.SetActive(true);
            }
        }
    }
}
