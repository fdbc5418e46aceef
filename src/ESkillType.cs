/// <summary>
/// The skill rolled at character creation, one per face of a d6; 0 is no skill yet.
/// </summary>
public enum ESkillType
{
	ST_None,
	ST_Melee,
	ST_Reflexes,
	ST_Marksman,
	ST_Endurance,
	ST_Climbing,
	ST_Luck,
}
