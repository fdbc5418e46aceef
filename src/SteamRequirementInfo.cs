/*
 * Tracks a requirement's progress, refreshing stat-based requirements from Steam and pushing each
 * change there before adding it locally.
 */
using UnityEngine;

public class SteamRequirementInfo : RequirementInfo
{
	public SteamRequirementInfo(Requirement pReq,AchievementInfo pAchi) : base(pReq,pAchi)
	{
	}
	
	public override void DeltaValue(float delta)
	{	
		if(mpRequirement.IsStat)
		{
			mfCurrentValue = CWStats.instance.SteamStatsGet(mpRequirement.Tag);
			// A read of -1 ends the call, leaving the value at -1 with the delta neither sent nor
			// added.
			if(mfCurrentValue == -1)
				return;
			
			CWStats.instance.SteamStatsDelta(mpRequirement.Tag,delta,null);
		}

		mfCurrentValue += delta;
	
	} // DeltaValue
	
} // SteamRequirementInfo
