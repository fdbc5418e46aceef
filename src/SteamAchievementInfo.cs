using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An achievement whose stat requirements live in the Steam stats and whose completion is also
/// set as a Steam achievement.
/// </summary>
public class SteamAchievementInfo : AchievementInfo
{
	public SteamAchievementInfo()
	{
	}

	//fills the achievement info with steam requirements with 0 progress
	public override void Initialise(Achievement pAchi)
	{
		base.Initialise(pAchi);
		mpRequirements = mpRequirements.ConvertAll<RequirementInfo>(req => new SteamRequirementInfo(req.mpRequirement, this));
	}

	public override void CompleteAchievement()
	{
		// Only the call that completes it reaches Steam, so no extra store is sent.
		if (mbCompleted)
		{
			return;
		}

		base.CompleteAchievement();
		CWStats.instance.SteamAchievement(mpAchievement.Name);
	}

} // SteamAchievementInfo
