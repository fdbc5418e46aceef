/*
 * Root of the Achievements XML; each Achievement element becomes one entry of the array.
 */
using System.Xml.Serialization;

[XmlRoot("Achievements")]
public class AchievementData
{
	[XmlElement("Achievement")]
	public Achievement[] Achievements;
}
