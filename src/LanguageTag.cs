using System.Xml.Serialization;

/// <summary>
/// The key of one text in AllText.xml; the text itself is read by LanguageText.
/// </summary>
public class LanguageTag
{
	[XmlAttribute]
	public string tagName;
}
