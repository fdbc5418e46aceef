using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One effect of an equipment card. IType is what it does, IAbility how it is used, ITime when
/// ("Day", "Night" or empty for always), IStat the stat it changes by IValue, and IEnemies, ITraps
/// and IBacks the house cards it works on.
/// </summary>
public class CardEffect
{
	public string IType = string.Empty;
	public string IAbility = string.Empty;
	public string ITime = string.Empty;
	public string IStat = string.Empty;
	public string IValue = string.Empty;
	[XmlArrayItem("Enemy")]
	public List<string> IEnemies = new List<string>();
	[XmlArrayItem("Trap")]
	public List<ImpactTime> ITraps = new List<ImpactTime>();
	[XmlArrayItem("Back")]
	public List<ImpactTime> IBacks = new List<ImpactTime>();
}
