/*
 * Connects to Steam after a short delay and funnels stat changes through a queue, so only one
 * store request is in flight at a time. SteamStatsDelta queues a delta and starts it if nothing is
 * pending. SteamStatsSubmit adds the delta to the current value and asks Steam to store it. The
 * UserStatsStored callback then runs the head entry's callback, removes that entry and submits the
 * next. A static instance, kept across scene loads, also unlocks achievements and reads and writes
 * compressed cloud saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ManagedSteam;
using ManagedSteam.SteamTypes;

/// <summary>
/// A pending stat change: the stat name, the delta to add, and an optional callback that runs once
/// Steam confirms the store.
/// </summary>
public class SubmitStat
{
	public string statName;
	public float statValue;
	public CallbackEvent<ManagedSteam.CallbackStructures.UserStatsStored> statAction;
	
	public SubmitStat(string name, float value, CallbackEvent<ManagedSteam.CallbackStructures.UserStatsStored> action)
	{
		statName = name;
		statValue = value;
		statAction = action;
	}
};

public class CWStats : MonoBehaviour 
{
	public static CWStats instance;
	ManagedSteam.IStats	mpStats;
	
	// Stat logging
	List<SubmitStat> mSubmitStats = new List<SubmitStat>();
	/// <summary>
	/// True from a successful StoreStats call until the store callback arrives; while it is set,
	/// new deltas only wait in the queue.
	/// </summary>
	bool mbIsSubmitting;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		instance = this;

		mbIsSubmitting = false;
		StartCoroutine(StartSteam());
	}

	System.Collections.IEnumerator StartSteam()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(Steamworks.SteamInterface == null)
		{
			Debug.Log("SteamError: Interface not found");
		}
		else if (!Steamworks.SteamInterface.Apps.IsSubscribedApp(new AppID(0)))
		{
			Debug.Log("SteamError: User does not own app");
			
			CUIManager.SetActiveScreen("SteamError");
			yield break;
		}
		
		Debug.Log("SteamSucess: Attempting stat download");
		
		//Nasty
		CUIManager.GetScreen("GTNSplash").GetComponent<CGTNScreen>().mbAllowSkip = true;
		
		mpStats = null;
		mpStats = Steamworks.SteamInterface.Stats;

		// The handlers are registered before RequestCurrentStats so that the received callback has
		// a listener when it arrives.
		mpStats.UserStatsReceived += new CallbackEvent<ManagedSteam.CallbackStructures.UserStatsReceived>(UserStatsReceived);
		mpStats.UserStatsStored += new CallbackEvent<ManagedSteam.CallbackStructures.UserStatsStored>(UserStatsStored);
		
		mpStats.RequestCurrentStats();
		
		CAchievementManager.Initialise<SteamAchievementInfo>();
	}

	
	private void UserStatsReceived(ManagedSteam.CallbackStructures.UserStatsReceived value)
	{
		Debug.Log("value.GameID: " + value.GameID.ToString() + "; Steamworks.SteamInterface.AppID: " + Steamworks.SteamInterface.AppID.ToString());
		Debug.Log("value.Result: " + value.Result);
		// Callbacks for other game IDs are ignored, and scores are initialised only after a
		// successful download.
		if (value.GameID == Steamworks.SteamInterface.AppID)
		{
			if (value.Result != ManagedSteam.SteamTypes.Result.OK)
			{
				Debug.LogError("Failed to download stats.");
				return;
			}
			
			mpStats = Steamworks.SteamInterface.Stats;
			CScoresSteam.instance.Initialise();
		}
	}
	
	private void UserStatsStored(ManagedSteam.CallbackStructures.UserStatsStored value)
	{
		if (value.GameID == Steamworks.SteamInterface.AppID)
		{
			mbIsSubmitting = false;
			
			if (value.Result == ManagedSteam.SteamTypes.Result.OK)
			{
				if(mSubmitStats.Count > 0)
				{
					if(mSubmitStats[0].statAction != null)
					{
						mSubmitStats[0].statAction(value);
					}
					
					// The head entry is removed only after a successful store; on failure it
					// stays, and the check below submits that same entry again.
					mSubmitStats.RemoveAt(0);
				}
			}
			else
			{
				Debug.LogWarning("Failed to save stats to the server.");
			}
			
			// Send the next submission
			if(mSubmitStats.Count > 0 && !mbIsSubmitting)
			{
				SteamStatsSubmit(mSubmitStats[0]);
			}
		}
	}

	public float SteamStatsGet(string statName)
	{
		int value;
		if(mpStats.GetStat(statName, out value) == true)
		{
			return value;
		}

		// Returns -1 when the stat can't be read; stored values are ints widened to float.
		return -1;
	}
	
	public void SteamStatsDelta(string statName, float deltaStat, CallbackEvent<ManagedSteam.CallbackStructures.UserStatsStored> action = null)
	{
		int value;
		// A delta for a stat that can't be read is dropped without being queued.
		if(mpStats.GetStat(statName, out value) == true)
		{
			SubmitStat newSS = new SubmitStat(statName, deltaStat, action);
			mSubmitStats.Add(newSS);
				
			if(!mbIsSubmitting)
			{
				SteamStatsSubmit(newSS);
			}
		}
	}


	private void SteamStatsSubmit(SubmitStat ss)
	{
		int value;
		if(mpStats.GetStat(ss.statName, out value) == true)
		{
			// The delta is truncated toward zero, so 2.9 adds 2 and -1.5 adds -1.
			value += (int) ss.statValue;
			
			if(mpStats.SetStat(ss.statName, value) == true)
			{
				mbIsSubmitting = true;
				mpStats.StoreStats();
			}
		}
	}

	public void SteamAchievement(string achiName)
	{
		// Re-reads the stats interface and returns silently when it is missing or the user is not
		// logged on.
		mpStats = Steamworks.SteamInterface.Stats;
		
		if (mpStats == null)
		{
			return;
		}

		if (!Steamworks.SteamInterface.User.IsLoggedOn())
		{
			return;
		}

		mpStats.SetAchievement(achiName);
		mpStats.StoreStats();
	}


	public void ClearStatsAndAchievements()
	{
		mpStats.ResetAllStats(true);
	}

	#region Steam Cloud
	public void SteamCloudSave(string saveFile, string saveData)
	{
		Debug.Log(saveFile + "  " + saveData);
		// Saved as the UTF-8 bytes of the Base64 text of the zipped data; SteamCloudLoad undoes
		// these steps in reverse order.
		Steamworks.SteamInterface.Cloud.Write(saveFile, System.Text.Encoding.UTF8.GetBytes(CUtils.Base64Encode(CUtils.Zip( saveData))));

	}

	public string SteamCloudLoad(string saveFile)
	{
		if(SteamCloudFileExists(saveFile))
		{
			// Try to load the stats from the file
			try
			{
				byte[] data = new byte[Steamworks.SteamInterface.Cloud.GetSize(saveFile)];
				// A read of zero bytes, or any exception while reading or decoding, returns null,
				// the same as a missing file.
				if (Steamworks.SteamInterface.Cloud.Read(saveFile, data) > 0)
				{
					string save = CUtils.Unzip(CUtils.Base64DecodeBytes(System.Text.Encoding.UTF8.GetString(data)));
					
					return save;
				}
				else
				{
					return null;
				}
			}
			catch
			{
				return null;
			}
		}
		
		return null;
	}

	public bool SteamCloudFileExists(string saveFile)
	{
		return Steamworks.SteamInterface.Cloud.Exists(saveFile);
	}

	public void SteamCloudDelete(string saveFile)
	{
		Steamworks.SteamInterface.Cloud.Delete(saveFile);
	}
	#endregion
}
