using UnityEngine;

/// <summary>
/// Starts the game: sits on an object of the menu and game scenes, initialises the static managers
/// once, then sets up the UI for its scene (the comic scene does that itself).
/// </summary>
public class CGameStart : MonoBehaviour
{
	static bool mbInitialised = false;

	void Awake()
	{
		if (!mbInitialised)
		{
			mbInitialised = true;

			CLocalisationManager.Initialise();
			CLocalisationManager.ActiveLanguage = "English";
			CStatsManager.Initialise();
			CSoundManager.Initialise();
			CSaveManager.Initialise();
			CGameManager.Initialise();
			CGameManager.LoadSettings();
			CSceneManager.Initialise();

			// the platform's scripts live as long as the game
			GameObject pSteam = new GameObject("SteamManager");
			DontDestroyOnLoad(pSteam);
			pSteam.AddComponent<CScoresSteam>();
			pSteam.AddComponent<CWStats>();
			CGameManager.LoadMetaData();
		}

		if (Application.loadedLevelName == CSceneManager.mGameScene)
		{
			CUIManager.Initialise(EScene.S_Game);
			CGameManager.InitialiseGame();
		}
		else
		{
			CUIManager.Initialise(EScene.S_Menu);
		}
	}

	// the game runs each frame in the game scene
	void Update()
	{
		if (Application.loadedLevelName == CSceneManager.mGameScene)
		{
			CGameManager.Update();
		}
	}
}
