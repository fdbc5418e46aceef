using System.Xml.Serialization;

/// <summary>
/// The scoring multipliers read from Stats.xml.
/// </summary>
[XmlRoot("Stats")]
public class StatsData
{
	public int TimeMultiplier;
	public int WoundMultiplier;
	public int VenomMultiplier;
}
