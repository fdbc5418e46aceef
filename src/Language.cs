using System.Xml.Serialization;

/// <summary>
/// One language of AllText.xml, read for its name and its tags.
/// </summary>
[XmlType("Language")]
public class Language
{
	[XmlAttribute]
	public string languageName;
	[XmlElement("Text")]
	public LanguageTag[] tags;
}
