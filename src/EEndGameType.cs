/// <summary>
/// How a run ended; each name is also the suffix of its Steam stat, "stat_ending_" + name.
/// </summary>
public enum EEndGameType
{
	win,
	draw,
	lose_wounds,
	lose_time,
	lose_implosion,
	lose_venom,
	lose_radiation,
	lose_slime,
	lose_no_weapon,
}
