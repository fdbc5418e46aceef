// Stand-in for the ManagedSteam wrapper of the Steam client: the cloud files, kept in the folder
// "cloud" under the data folder (environment variable GAME_DATA_DIR, else ~/.local/share/GameData).
using System;
using System.IO;

namespace ManagedSteam
{
	public class SteamCloud
	{
		/// <summary>Read on every call, so a change of GAME_DATA_DIR takes effect at once.</summary>
		static string PathOf(string name)
		{
			string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(data))
				data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "GameData");
			return Path.Combine(data, "cloud", name);
		}

		public bool Write(string name, byte[] data)
		{
			try
			{
				string path = PathOf(name);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, data);
				return true;
			}
			catch (IOException) { return false; }
			catch (UnauthorizedAccessException) { return false; }
		}

		/// <summary>Copies as much of the file as fits into data; returns the bytes copied (0 for no file).</summary>
		public int Read(string name, byte[] data)
		{
			string path = PathOf(name);
			if (!File.Exists(path))
				return 0;
			byte[] bytes = File.ReadAllBytes(path);
			int count = Math.Min(bytes.Length, data.Length);
			Array.Copy(bytes, data, count);
			return count;
		}

		public int GetSize(string name)
		{
			string path = PathOf(name);
			return File.Exists(path) ? (int)new FileInfo(path).Length : 0;
		}

		public bool Exists(string name)
		{
			return File.Exists(PathOf(name));
		}

		public bool Delete(string name)
		{
			string path = PathOf(name);
			if (!File.Exists(path))
				return false;
			File.Delete(path);
			return true;
		}
	}
}
