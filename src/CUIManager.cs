using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the screens and overlays of the loaded scene, found by object name under the UI camera,
/// and switches between them: one active screen, with overlays shown over it.
/// </summary>
public static class CUIManager
{
	#region Members/Accessors

	// the camera the screens cast their button rays from
	public static Camera mpCamera;

	static Dictionary<string, CGameScreen> mScreens = new Dictionary<string, CGameScreen>();
	static Dictionary<string, CGameScreen> mOverlays = new Dictionary<string, CGameScreen>();
	static CGameScreen mpActiveScreen;

	// the menu opens on the splash only once
	static bool mbSplashShown = false;

	#endregion

	#region Public Methods

	/// <summary>
	/// Registers every screen under "UI Root (2D)/2D Camera" by its object name (a class whose name
	/// ends in "Overlay" is an overlay), initialises and hides them, then shows the scene's first
	/// screen.
	/// </summary>
	public static void Initialise(EScene eScene)
	{
		mScreens.Clear();
		mOverlays.Clear();
		mpActiveScreen = null;

		Transform pCamera = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera");
		mpCamera = pCamera.GetComponent<Camera>();

		for (int i = 0; i < pCamera.childCount; i++)
		{
			CGameScreen pScreen = pCamera.GetChild(i).GetComponent<CGameScreen>();
			if (pScreen == null)
			{
				continue;
			}

			if (pScreen.GetType().Name.EndsWith("Overlay"))
			{
				mOverlays[pScreen.name] = pScreen;
			}
			else
			{
				mScreens[pScreen.name] = pScreen;
			}
			pScreen.Initialise();
			pScreen.gameObject.SetActive(false);
		}

		switch (eScene)
		{
			case EScene.S_Menu:
				SetActiveScreen(mbSplashShown ? "MainMenu" : "GTNSplash");
				mbSplashShown = true;
				break;
			case EScene.S_MotionGraphic:
				SetActiveScreen("MotionGraphic");
				break;
			case EScene.S_Game:
				SetActiveScreen("Game");
				break;
		}
	}

	/// <summary>
	/// Hides the active screen and its overlays, then shows the named one. The fade times and flags
	/// are for the screen transitions, which the screens switch without.
	/// </summary>
	public static void SetActiveScreen(string screenName, float fadeOut = 0.0f, float fadeIn = 0.0f, bool bKeepOverlays = false, bool bInstant = false)
	{
		CGameScreen pScreen;
		if (!mScreens.TryGetValue(screenName, out pScreen))
		{
			Debug.Log("Screen not found: " + screenName);
			return;
		}

		if (mpActiveScreen != null && mpActiveScreen != pScreen)
		{
			mpActiveScreen.OnExit();
			mpActiveScreen.gameObject.SetActive(false);
		}
		// overlays belong to the screen that showed them
		foreach (string overlayName in mOverlays.Keys)
		{
			HideOverlay(overlayName);
		}

		mpActiveScreen = pScreen;
		pScreen.gameObject.SetActive(true);
		pScreen.OnEntry();
	}

	public static GameObject GetScreen(string screenName)
	{
		CGameScreen pScreen;
		return mScreens.TryGetValue(screenName, out pScreen) ? pScreen.gameObject : null;
	}

	public static GameObject GetOverlay(string overlayName)
	{
		CGameScreen pOverlay;
		return mOverlays.TryGetValue(overlayName, out pOverlay) ? pOverlay.gameObject : null;
	}

	/// <summary>
	/// Shows an overlay over the active screen; the depth is for drawing order.
	/// </summary>
	public static void ShowOverlay(string overlayName, int nDepth = 0)
	{
		CGameScreen pOverlay;
		if (mOverlays.TryGetValue(overlayName, out pOverlay))
		{
			pOverlay.gameObject.SetActive(true);
			pOverlay.OnEntry();
		}
	}

	public static void HideOverlay(string overlayName)
	{
		CGameScreen pOverlay;
		if (mOverlays.TryGetValue(overlayName, out pOverlay) && pOverlay.gameObject.activeSelf)
		{
			pOverlay.OnExit();
			pOverlay.gameObject.SetActive(false);
		}
	}

	#endregion
}
