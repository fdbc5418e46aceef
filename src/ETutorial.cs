/// <summary>
/// The tutorial boxes; CGameManager keeps one completed flag for each of the 13.
/// </summary>
public enum ETutorial
{
	T_Start1,
	T_Start2,
	T_Start3,
	T_Start4,
	T_Start5,
	T_Start6,
	T_FirstEnemy,
	T_FirstTrap,
	T_FirstItem,
	T_FirstDamage,
	T_SecondDeck,
	T_Night,
	T_ExitBuilding,
}
