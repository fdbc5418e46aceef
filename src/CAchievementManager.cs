using UnityEngine;
using System.Collections.Generic;

//static class to keep track of info about achievements
public static class CAchievementManager
{
    private static List<AchievementInfo> mpAchievements;


    public static void Initialise<T>() where T : AchievementInfo, new()
    {
        mpAchievements = new List<AchievementInfo>();


        //fill list from xml scene since they will all be the same on all stages of game
        foreach (Achievement pAchi in CStatsManager.Achievements)
        {
            T tmpAchi = new T();
            tmpAchi.Initialise(pAchi);
            mpAchievements.Add(tmpAchi);
        }

        // Must run after the list is filled, since loading indexes requirements by position.
        LoadAchievements();
    }

    public static AchievementInfo GetAchievement(string achievementName)
    {
        // Returns null when no achievement has that name; the first match wins on duplicates.
        return mpAchievements.Find(e => e.mpAchievement.Name == achievementName);
    }

	public static AchievementInfo GetAchievement(int achievementID)
	{
		// Index is the list position, not the achievement ID; out of range throws.
		return mpAchievements[achievementID];
	}

	public static int GetAchievementNum()
	{				
		return mpAchievements.Count;
	}

    

    public static void AchievementCallback(string achievementTag, int achivementValue = 1)
    { 
        //is used to update achievement or stat
        //tag is from stats or from user defined string

		//iterate through achievements
		for (int i = 0; i < mpAchievements.Count; i++)
		{
		
            AchievementInfo achi = mpAchievements[i];
            // Taken before any increment, so only a change from incomplete to complete triggers
            // completion.
            bool prevState = achi.IsCompleted; 

            //iterate through requirements 
            bool hasTag = false;
			foreach (var req in achi.mpRequirements)
			{
				//checking what achievemnets require this achievement
				if (req.mpRequirement.Tag == achievementTag)
				{
					hasTag = true;

					//increment its value
					req.DeltaValue(achivementValue);
				}
			}

            //check if all the requirements are met
            if (achi.IsCompleted && !prevState)
            {
                achi.CompleteAchievement();
            }

            //save stat state if it has updated anything
			if (hasTag == true)
			{
				// Only achievements touched by the tag are written, including stat-based
				// requirement values.
				SaveAchievement(i);
			}            
        }

        
    }
    

    private static void LoadAchievements()
    {
        //for each achievement
        for (int achisID = 0; achisID < mpAchievements.Count; achisID++)
        { 
            //get child info
            AchievementInfo achiInfo = mpAchievements[achisID];
        

            //for each requirement
            for (int i = 0, count = mpAchievements[achisID].mpAchievement.Requirements.Length; i < count; i++)
            {
                // Relies on requirement order matching Initialise, since key suffix and index are
                // the same position.
                RequirementInfo reqInfo = achiInfo.mpRequirements[i];
                                                         
                //if stat, get info from steam
                if (reqInfo.mpRequirement.IsStat)
                {
					//we got updated value from steam 
					reqInfo.mfCurrentValue = CWStats.instance.SteamStatsGet(reqInfo.mpRequirement.Tag);                    
                }

                //load the progress from player prefs
                else
                {
                    // Key is "Achi_<ID>_<index>", e.g. "Achi_3_1"; missing keys load as 0.
                    reqInfo.mfCurrentValue = PlayerPrefs.GetFloat("Achi_" + achiInfo.mpAchievement.ID +
                        "_" + i.ToString(), 0);
                }

            }

            achiInfo.CalculateCompleted();
        }
    }
    
	public static void SaveAchievements()
	{
		//for each achievement
		for (int i = 0; i < mpAchievements.Count; i++)
		{
			SaveAchievement(i);
		}
	}	

	private static void SaveAchievement(int achiID)
	{
        AchievementInfo achiInfo = mpAchievements[achiID];

        //for each requirement
        for (int i = 0; i < achiInfo.mpRequirements.Count; i++)
		{
            RequirementInfo reqInfo = achiInfo.mpRequirements[i];
            
			//save the progress to player prefs
			PlayerPrefs.SetFloat("Achi_" + achiInfo.mpAchievement.ID +
				"_" + i.ToString(), reqInfo.mfCurrentValue);
		}

	}

	private static void ResetAchievements()
	{
		//delete every saved achievenment
		for (int achiID = 0; achiID < mpAchievements.Count; achiID++)
		{
            AchievementInfo achiInfo = mpAchievements[achiID];
			for (int i = 0, count = mpAchievements[achiID].mpAchievement.Requirements.Length; i < count; i++)
			{

				//delete the saved progress from player prefs
				PlayerPrefs.DeleteKey("Achi_" + achiInfo.mpAchievement.ID +
					"_" + i.ToString());
                				
			}
		}

        //reset stats and achievements
        CWStats.instance.ClearStatsAndAchievements();
    }


}
