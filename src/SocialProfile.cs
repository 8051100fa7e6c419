using UnityEngine;


// This code will attempt to authenticate with an aggregated service when the object comes alive. 
// It will remain alive between scenes.
public class SocialProfile : MonoBehaviour
{

	private SocialProfilePlatformSpecifc platformSpecificInstance;
	
	// Please update this after any changes to the set of achievements in the Playstore / Chartboost
	// Each resource file should contain map lines from the enum to the keys according to platform.
	public enum AchievementID_e 
	{
	A_MIN=0,
	A_LST_ACHIEVEMENT_1,
	A_LST_ACHIEVEMENT_2,
	A_LST_ACHIEVEMENT_3,
	A_LST_ACHIEVEMENT_4,
	A_LST_ACHIEVEMENT_5,
	A_LST_ACHIEVEMENT_6,
	A_LST_ACHIEVEMENT_7,
	A_LST_ACHIEVEMENT_8,
	A_LST_ACHIEVEMENT_9,
	A_LST_ACHIEVEMENT_10,
	A_LST_ACHIEVEMENT_11,
	A_LST_ACHIEVEMENT_12,
	A_LST_ACHIEVEMENT_13,
	A_LST_ACHIEVEMENT_14,
	A_LST_ACHIEVEMENT_15,
	A_LST_ACHIEVEMENT_16,
	A_LST_ACHIEVEMENT_17,
	A_LST_ACHIEVEMENT_18,
	A_LST_ACHIEVEMENT_19,
	A_LST_ACHIEVEMENT_20,
		A_LST_ACHIEVEMENT_21,
		A_LST_ACHIEVEMENT_22,
		A_LST_ACHIEVEMENT_23,
		A_LST_ACHIEVEMENT_24,
	A_MAX,
	};
	
	// Below here is framework, you shouldn't need to change, but feel free to.
	
	static SocialProfile s_instance = null;
	public static SocialProfile S_Instance() { return s_instance; }

	// Use this for initialization
	void Awake () 
	{
		UnityEngine.Debug.Log("Starting up social profile");
		s_instance = this;
		platformSpecificInstance = this.gameObject.AddComponent<SocialProfileGooglePlay>();
	}
	public void EarnedAchievementProgress(SocialProfile.AchievementID_e achievementID, float progress)
	{
		if (platformSpecificInstance != null)
			platformSpecificInstance.PlatformSpecificAwardAchievementProgess((int)achievementID,progress);
	}
	/// <summary>
	/// Each of the first 60 campaign levels adds (level minus 1) clamped to 0..4, times 10, so at
	/// most 40; level 3 adds 20.
	/// </summary>
	public void UpdateHighScorePoints()
	{
		if (platformSpecificInstance != null)
		{
			int score = 0;
			for (int i = 0; i < 60; i++)
			{
				score += Utilities.constrain((Global.player.getCampaignLevel((Player.CampaignLevels)i) - 1), 0, 4) * 10;
			}

			// Completing the two special levels adds flat bonuses of 1000 and 10000 on top of the
			// per-level sum.
			if (Global.player.getCampaignLevel(Player.CampaignLevels.CASTLE_SIEGE) >= 3)
			{
				score += 1000;
			}

			if (Global.player.getCampaignLevel(Player.CampaignLevels.FINAL_SECRET) >= 3)
			{
				score += 10000;
			}

			platformSpecificInstance.PlatformSpecificUpdateHighScorePoints(
				"HighScores", score);
		}
		
	}
}
