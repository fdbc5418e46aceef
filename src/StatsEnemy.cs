/// <summary>
/// An enemy (or door) card: Reflexes is the target of a shot, HtH is added to its melee roll,
/// Wounds is how much damage kills it and Damage the wounds its attack does.
/// </summary>
public class StatsEnemy : StatsCardBase
{
	public int Reflexes;
	public int HtH;
	public int Wounds;
	public int Damage;
}
