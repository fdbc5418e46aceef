/// <summary>
/// An equipment card that is not a weapon.
/// </summary>
public class StatsObject : StatsEquipmentBase
{
}
