/*
 * One achievement as XmlSerializer reads it: an ID attribute, texts, two image names and its
 * requirements.
 */
using System.Xml.Serialization;

public class Achievement
{
	[XmlAttribute]
	public int ID;
	public string Name = string.Empty;
	public string Description = string.Empty;
	public string Image = string.Empty;
	public string ImageComplete = string.Empty;
	public Requirement[] Requirements;
}
