/*
 * Declares an empty CGameScreen subclass whose behaviour all comes from CGameScreen.
 */
using UnityEngine;
public class CLoadingScreen : CGameScreen
{	
}
