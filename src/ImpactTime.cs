using System.Xml.Serialization;

/// <summary>
/// A card type (a trap or a card back, or "All") that an effect acts on.
/// </summary>
public class ImpactTime
{
	[XmlAttribute]
	public string Type = string.Empty;
}
