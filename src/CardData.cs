/*
 * Root of the Cards XML, with enemy, other and trap cards in three arrays.
 */
using System.Xml.Serialization;

[XmlRoot("Cards")]
public class CardData
{
	public StatsEnemy[] Enemies;
	public StatsCardBase[] Others;
	public StatsCardBase[] Traps;
}
