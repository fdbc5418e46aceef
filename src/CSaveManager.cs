using UnityEngine;

using System.Collections.Generic;


// we use this to save/load the game slots and the meta data
public static class CSaveManager {
	
	// our dictionary of save data
	static Dictionary<string, string> mSaveData = null;

	/// <summary>
	/// Both flags are reset first. bSaves is set if any of slots 1 to 3 has data; bContinue only if
	/// that slot is the one the meta file records as LatestSave.
	/// </summary>
	public static void CheckSaves(ref bool bSaves, ref bool bContinue) {
		bSaves = false;
		bContinue = false;

		int latestSave = -1;

		// first load meta file
		if (!string.IsNullOrEmpty(CWStats.instance.SteamCloudLoad("meta.dat"))) {
			// Fills mSaveData, so Initialise must have run before this.
			LoadMeta();

			// check latest save and best scores
			latestSave = GetInt("LatestSave", -1);
			CGameManager.mnEasyScore = GetInt("EasyScore", 0);
			CGameManager.mnMediumScore = GetInt("MedScore", 0);
			CGameManager.mnHardScore = GetInt("HardScore", 0);
		}

		for (int i = 1; i <= 3; i++) {
			string filename = "save" + i + ".dat";
			if (!string.IsNullOrEmpty(CWStats.instance.SteamCloudLoad(filename))) {
				// the latest save can be continued
				if (latestSave == i) {
					bContinue = true;
				}

				bSaves = true;
			}
		}
	}

	public static void Initialise() {
		mSaveData = new Dictionary<string, string>();
	}

	/// <summary>
	/// int.Parse throws if a stored value is not an integer.
	/// </summary>
	public static int GetInt(string key, int defaultVal = 0) {
		if (mSaveData.ContainsKey(key)) {
			return int.Parse(mSaveData[key]);
		}

		return defaultVal;
	}

	public static float GetFloat(string key, float defaultVal = 0) {
		if (mSaveData.ContainsKey(key)) {
			return float.Parse(mSaveData[key], System.Globalization.CultureInfo.InvariantCulture);
		}

		return defaultVal;
	}

	public static string GetString(string key, string defaultVal = "") {
		if (mSaveData.ContainsKey(key)) {
			return mSaveData[key];
		}

		return defaultVal;
	}

	public static void SetInt(string key, int val) {
		mSaveData[key] = val.ToString();
	}

	public static void SetFloat(string key, float val) {
		// written with a point whatever the culture, since the save splits on commas
		mSaveData[key] = val.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public static void SetString(string key, string val) {
		mSaveData[key] = val;
	}

	public static void DeleteKey(string key) {
		if (mSaveData.ContainsKey(key)) {
			mSaveData.Remove(key);
		}
	}

	public static void DeleteAll() {
		mSaveData.Clear();
	}

	public static void SaveSlot(int slot) {
		Save("save" + slot + ".dat");
	}

	public static void SaveMeta() {
		Save("meta.dat");
	}

	/// <summary>
	/// Writes every key as "key:value,". A key or value containing ':' or ',' will not split back
	/// into the same pair on load.
	/// </summary>
	public static void Save(string filename) {
		string output = string.Empty;

		foreach (KeyValuePair<string, string> pair in mSaveData) {
			output += pair.Key + ":" + pair.Value + ",";
		}

		CWStats.instance.SteamCloudSave(filename, output);
	}

	public static bool LoadSlot(int slot) {
		return Load("save" + slot + ".dat"); 
	}

	public static bool LoadMeta() {
		return Load("meta.dat");
	}

	/// <summary>
	/// Loaded pairs merge into mSaveData without clearing it, so keys left from an earlier load
	/// stay unless DeleteAll is called first. Empty or missing data returns false.
	/// </summary>
	public static bool Load(string filename) {
		// grab save file data
		string saveData = CWStats.instance.SteamCloudLoad(filename);

		// tune loaded save data into save tokens
		if (string.IsNullOrEmpty(saveData)) {
			// oh dear
			return false;
		}

		string[] tokens = saveData.Split(',');

		// handle reading value pairs
		foreach (string token in tokens) {
			string[] pairs = token.Split(':');

			// keep in mind the structure is now key:value!!
			if (pairs.Length == 2) {

				// check for integer data, otherwise we store it as a string
				int intVal = 0;
				if (int.TryParse(pairs[1], out intVal)) {
					SetInt(pairs[0], intVal);
				}
				
				else {
					SetString(pairs[0], pairs[1]);
				}
			}
		}

		return true;
	}

	public static bool MetaExists() {
		return CWStats.instance.SteamCloudFileExists("meta.dat");
	}

	public static bool SaveExists(int slot) {
		return CWStats.instance.SteamCloudFileExists("save" + slot + ".dat");
	}

	/// <summary>
	/// Only slots 1 to 3 are accepted. If the deleted slot was LatestSave, the meta is reset to -1
	/// so Continue is no longer offered for it.
	/// </summary>
	public static void DeleteSlot(int slot) {

		if (slot >= 1 && slot <= 3) {

			// get from meta
			if (MetaExists()) {
				LoadMeta();
				int latestSlot = GetInt("LatestSave", -1);
				if (latestSlot == slot) {
					SetInt("LatestSave", -1);
					SaveMeta();
				}
			}

			Debug.Log ("Delete Slot " + slot);
			CWStats.instance.SteamCloudDelete("save" + slot + ".dat");
		}
	}

	public static void DeleteMeta() {
		Debug.Log ("Delete meta");
		CWStats.instance.SteamCloudDelete("meta.dat");
	}
}
