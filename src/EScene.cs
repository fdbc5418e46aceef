/// <summary>
/// The three kinds of scene: menu, motion graphic and game.
/// </summary>
public enum EScene
{
	S_Menu,
	S_MotionGraphic,
	S_Game,
}
