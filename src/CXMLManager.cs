/*
 * Every loader goes through Deserialise, which loads a TextAsset from Resources and runs
 * XmlSerializer on its text. The localisation loaders set the root element name to AllText,
 * because an array would otherwise expect a root named ArrayOf plus its element type.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads the XML data files from Resources with XmlSerializer.
/// </summary>
public static class CXMLManager
{
	public static T LoadXMLData<T>(string fileName, string path) where T : class
	{
		return Deserialise(typeof(T), fileName, path, null) as T;
	}

	public static Language[] LoadLocalisationText(string fileName, string path)
	{
		return Deserialise(typeof(Language[]), fileName, path, new XmlRootAttribute("AllText")) as Language[];
	}

	public static LanguageText[] LoadLocalisationLanguageText(string fileName, string path)
	{
		return Deserialise(typeof(LanguageText[]), fileName, path, new XmlRootAttribute("AllText")) as LanguageText[];
	}

	static object Deserialise(System.Type type, string fileName, string path, XmlRootAttribute root)
	{
		// path and fileName are joined by plain concatenation, so path needs its own trailing
		// slash: "Data/" + "Cards" gives "Data/Cards".
		TextAsset asset = Resources.Load(path + fileName) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("XML not found: " + path + fileName);
			// A missing file logs an error and gives null instead of throwing, so callers must
			// handle null.
			return null;
		}
		XmlSerializer serializer = (root == null) ? new XmlSerializer(type) : new XmlSerializer(type, root);
		using (StringReader reader = new StringReader(asset.text))
		{
			return serializer.Deserialize(reader);
		}
	}
}
