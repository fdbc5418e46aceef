/*
 * An equipment type from the XML: a Code attribute and a name.
 */
using System.Xml.Serialization;

public class StatsEquipmentType
{
	[XmlAttribute]
	public string Code = string.Empty;
	public string Name = string.Empty;
}
