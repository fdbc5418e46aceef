/*
 * Tracks the state of one held piece of equipment: uses start from its Uses value and the other
 * counters from zero, while the copy constructor keeps the same mpEquipment and copies the
 * counters.
 */
using UnityEngine;

public class WeaponInfo
{
	public int mnClips;
	public int mnWeaponUses;
	public int mnRoundsDisabled;
	public bool mbCats;

	public StatsEquipmentBase mpEquipment;
	
	

	public WeaponInfo(StatsEquipmentBase theWeapon)
	{
		mpEquipment = theWeapon;
		mnWeaponUses = mpEquipment.Uses;
		mnRoundsDisabled = 0;
		mnClips = 0;
		mbCats = false;
	}
	
	
	
	public WeaponInfo(WeaponInfo copy)
	{
		mpEquipment = copy.mpEquipment;
		mnWeaponUses = copy.mnWeaponUses;
		mnRoundsDisabled = copy.mnRoundsDisabled;
		mnClips = copy.mnClips;
		mbCats = copy.mbCats;
	}
}
