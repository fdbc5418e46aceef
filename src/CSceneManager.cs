/*
 * Chooses the menu, comic and game scene names once, from screen size, pixel density and camera
 * aspect, then loads a scene on request. Initialise must run before any Enter method, because the
 * names are null until it does.
 */
using UnityEngine;

// Scene Manager - we use scene manager to control jumping between scenes
public static class CSceneManager {

	public static string mMenuScene;
	public static string mComicScene;
	public static string mGameScene;

	public static void Initialise() {
		// 6.0 inches wide as the mobile cut off
		if (Screen.width / Screen.dpi <= 6.0f) {
			mMenuScene = "Menu_Mobile";
		}
		else {
			mMenuScene = "Menu_Standard";
		}

		
		// 800 pixels
		if ((Screen.width <= 800) && (Screen.height <= 480)) {
			mComicScene = "MotionComic Low Performance";
		}
		else {
			mComicScene = "MotionComic";
		}

		
		// An aspect of 1.7 or more picks a widescreen scene, split again by the same 6-inch test;
		// 16:9 (about 1.78) qualifies, while 4:3 (about 1.33) falls through to Game_Standard.
		if (Camera.mainCamera.aspect >= 1.7 && Screen.width / Screen.dpi <= 6.0f) {
			mGameScene = "Game_MobileWidescreen";
		}
		else if (Camera.mainCamera.aspect >= 1.7 && Screen.width / Screen.dpi > 6.0f) {
			mGameScene = "Game_Widescreen";
		}
		else {
			mGameScene = "Game_Standard";
		}

		Debug.Log(mMenuScene);
		Debug.Log(mComicScene);
		Debug.Log(mGameScene);
	}

	public static void EnterMenuScene(bool showLoad = false) {
		// Title music restarts only when it is not already playing, so moving between menu loads
		// keeps the track going.
		if (!CSoundManager.IsMusicPlaying("Music_Title")) {
			CSoundManager.StopMusicAll();
			CSoundManager.PlayMusic("Music_Title", true);
		}

		if (showLoad) {
			CUIManager.SetActiveScreen("LoadScene");
		}
		
		Application.LoadLevel(mMenuScene);
	}

	public static void EnterComicScene() {
		CUIManager.SetActiveScreen("LoadScene");
		
		Application.LoadLevel(mComicScene);
	}

	public static void EnterGameScene() {
		CUIManager.SetActiveScreen("LoadScene");
		
		Application.LoadLevel(mGameScene);
	}
}
