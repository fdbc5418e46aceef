using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// An equipment card as read from equipment.xml. Code is its category (see StatsEquipmentType),
/// Cost its price in equipment points, Uses its uses (0 for unlimited), CardTypes the actions it
/// serves ("Ranged", "Melee", "Item", "TrapTool", "Passive", "Clear") and CATS whether the CATS
/// can be attached to it.
/// </summary>
public class StatsEquipmentBase
{
	public string Name = string.Empty;
	public string Description = string.Empty;
	public string Code = string.Empty;
	public int Cost;
	public int Uses;
	public bool CATS;
	[XmlArrayItem("Type")]
	public List<string> CardTypes = new List<string>();
	[XmlArrayItem("Effect")]
	public List<CardEffect> CardEffects = new List<CardEffect>();
}
