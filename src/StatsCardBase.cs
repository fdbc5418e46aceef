using System.Xml.Serialization;

/// <summary>
/// A house card as read from cards.xml. Class says how the card is played ("Enemy", "Door",
/// "Trap" or "Other"), Type what it is (the enemy kind, trap kind or find). A trap is tested with
/// Chance ("NdS[+E]:target", see CGameManager.TestChance); Stat names what the card changes and
/// Value by how much (a dice string for CGameManager.GetValue).
/// </summary>
public class StatsCardBase
{
	[XmlAttribute]
	public string Identifier = string.Empty;
	public string Name = string.Empty;
	public string Description = string.Empty;
	public string Class = string.Empty;
	public string Type = string.Empty;
	public string Back = string.Empty;
	public int NumberAppearing = 1;
	public string Chance = string.Empty;
	public string Stat = string.Empty;
	public string Value = string.Empty;
	public int Score;
}
