/*
 * Root of the Equipment XML: equipment types, objects and weapons, each list holding its items
 * under Type, Object or Weapon elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Equipment")]
public class EquipmentData
{
	[XmlArrayItem("Type")]
	public List<StatsEquipmentType> EquipmentTypes = new List<StatsEquipmentType>();
	[XmlArrayItem("Object")]
	public List<StatsObject> Objects = new List<StatsObject>();
	[XmlArrayItem("Weapon")]
	public List<StatsWeapon> Weapons = new List<StatsWeapon>();
}
