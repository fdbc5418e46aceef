/// <summary>
/// A weapon: each Hit value is the wounds a hit does to that enemy type, 0 where it can't be used.
/// Clips is the spare clips it comes with.
/// </summary>
public class StatsWeapon : StatsEquipmentBase
{
	public int HitChaosAgent;
	public int HitDarkness;
	public int HitDoor;
	public int HitMeatMachine;
	public int HitMutant;
	public int HitRat;
	public int HitSlime;
	public int HitZombie;
	public int Clips;
}
