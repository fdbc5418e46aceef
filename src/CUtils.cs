/*
 * Zip and Unzip are inverses, both through UTF-8, and so are Base64Encode and Base64DecodeBytes.
 * Decoding must run in reverse order: Base64DecodeBytes first, then Unzip.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// The save files' encoding: the text is zipped (GZip), then written as Base64.
/// </summary>
public static class CUtils
{
	public static byte[] Zip(string text)
	{
		using (MemoryStream output = new MemoryStream())
		{
			using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				zip.Write(bytes, 0, bytes.Length);
			}
			// ToArray runs after the GZip stream is disposed, which writes out its last block and
			// footer; MemoryStream.ToArray still works on the closed stream.
			return output.ToArray();
		}
	}

	public static string Unzip(byte[] data)
	{
		using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
		using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
		{
			return reader.ReadToEnd();
		}
	}

	public static string Base64Encode(byte[] data)
	{
		return Convert.ToBase64String(data);
	}

	public static byte[] Base64DecodeBytes(string text)
	{
		return Convert.FromBase64String(text);
	}
}
