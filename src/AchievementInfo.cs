using UnityEngine;
using System.Collections.Generic;

//contains all info about state of requirement
public class RequirementInfo
{
	/// <summary>
	/// Back-reference to the owning achievement, set once by the constructor.
	/// </summary>
	public AchievementInfo mpAchiInfo;
	public Requirement mpRequirement;
	public float mfCurrentValue;

	public RequirementInfo(Requirement pReq, AchievementInfo pAchi)
	{
		mpAchiInfo = pAchi;
		mpRequirement = pReq;
		mfCurrentValue = 0;
	}	

	//only want to increment value
	public virtual void DeltaValue(float delta)
	{
		// Negative delta is not rejected here, so a caller passing one would lower progress.
		mfCurrentValue += delta;
	}
}


//assigned to each achievement, contains all info about state of achievement
public class AchievementInfo
{
	//achievement manager can store all info about achievement 
	public Achievement mpAchievement;

	//list of requirements, currentValue
	public List<RequirementInfo> mpRequirements;	

	//flag to check if conditions are met
	public bool mbCompleted;    
    

	public AchievementInfo()
	{
	}

	//fills the achievement info with requirements with 0 progress
	public virtual void Initialise(Achievement pAchi)
	{
		mpAchievement = pAchi;
		mbCompleted = false;        
		mpRequirements = new List<RequirementInfo>();

		//fill list of requirements with requirement info objects, which are easier to store 
		//in array of achievement info
		foreach(Requirement req in mpAchievement.Requirements)
		{
			mpRequirements.Add(new RequirementInfo(req, this));
		}
	}

	//check if all the requirements are met
	public bool IsCompleted
	{
		get
		{
			bool isCompleted = true;
			// An achievement with no requirements counts as completed.
			foreach (RequirementInfo req in mpRequirements)
			{
				//check if current stat value exceeds requirement
				if (req.mfCurrentValue < req.mpRequirement.Value)
				{
					//a requirement is not met, just break out
					isCompleted = false;
					break;
				}
			}

			return isCompleted;
		}
	}

	public virtual void CompleteAchievement()
	{
		if (mbCompleted)
		{
			return;
		}

		mbCompleted = true;
    }

	public virtual void CalculateCompleted()
	{
		// Unlike CompleteAchievement this can also clear the flag, so loaded progress decides the
		// state.
		mbCompleted = IsCompleted;
	}
}
