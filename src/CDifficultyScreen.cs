/*
 * Runs the difficulty-selection menu. Initialise fills the three difficulty labels from localised
 * text. OnButtonPress turns a click into either a new game or a return to the main menu. A chosen
 * difficulty is written to CGameManager.meGameDifficulty before CGameManager.CreateGame runs and
 * the comic scene is entered, so the difficulty is already set when the game is created.
 */
using UnityEngine;

public class CDifficultyScreen : CGameScreen
{

    public CDifficultyScreen()
    {
    }

    public override void Initialise()
    {
        Transform anchor;
        // The label lookups below hang off this anchor, so the child names must match the scene
        // hierarchy.
        anchor = transform.FindChild("GUILayer").FindChild("Anchor - Center");

        anchor.FindChild("Text_Easy").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Difficulty_Easy", CLocalisationManager.ETextType.EAllText);
        anchor.FindChild("Text_Medium").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Difficulty_Medium", CLocalisationManager.ETextType.EAllText);
        anchor.FindChild("Text_Hard").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Difficulty_Hard", CLocalisationManager.ETextType.EAllText);

    }

    void OnEnable()
    {
        // Re-applies the current SFX volume to the button sounds each time the screen is shown.
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
    }

    public void Update()
    {
    }

    public override void OnButtonPress()
    {
        Ray lRay;
        RaycastHit lHit;
        lRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        // Finds the clicked control by casting a ray from the mouse position through the UI
        // camera. A miss does nothing, and the name of the hit object selects the action.
        if (Physics.Raycast(lRay, out lHit))
        {
            switch (lHit.collider.gameObject.name)
            {
                case "Button_Easy":
                    Debug.Log("New Game - Easy");
                    CGameManager.meGameDifficulty = EGameDifficulty.GD_Easy;

                    CGameManager.CreateGame();
                    CSceneManager.EnterComicScene();
                    break;
                case "Button_Medium":
                    Debug.Log("New Game - Medium");
                    CGameManager.meGameDifficulty = EGameDifficulty.GD_Medium;
                    CGameManager.CreateGame();
                    CSceneManager.EnterComicScene();
                    break;
                case "Button_Hard":
                    Debug.Log("New Game - Hard");
                    // The Hard button maps to GD_Classic.
                    CGameManager.meGameDifficulty = EGameDifficulty.GD_Classic;
                    CGameManager.CreateGame();
                    CSceneManager.EnterComicScene();
                    break;
                case "Button_Cancel":
                    // Returns to the screen named MainMenu, passing the timing and flag arguments
                    // as given.
                    CUIManager.SetActiveScreen("MainMenu", 0.5f, 0.5f, false, false);
                    break;
            }
        }
    }
}
