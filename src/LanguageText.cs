using System.Xml.Serialization;

/// <summary>
/// The same language element of AllText.xml as Language, read for its texts, which pair with
/// Language.tags by index.
/// </summary>
[XmlType("Language")]
public class LanguageText
{
	[XmlElement("Text")]
	public string[] text;
}
