using System.Xml.Serialization;

/// <summary>
/// One condition of an achievement: Tag reaches Value. IsStat reads Tag as a Steam stat.
/// </summary>
public class Requirement
{
	[XmlAttribute]
	public string Tag = string.Empty;
	[XmlAttribute]
	public float Value;
	[XmlAttribute]
	public bool IsStat;
}
