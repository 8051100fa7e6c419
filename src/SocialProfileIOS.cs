using UnityEngine;

/// <summary>
/// Placeholder back end: authentication and loading always fail and scores are dropped.
/// </summary>
internal class SocialProfileIOS : SocialProfilePlatformSpecifc {

	// Use this for initialization
	void Awake () {
		
	}
	
	protected override TextAsset RetrieveAchievementConfig() {
		return Resources.Load("iosAchievements") as TextAsset;
	}	
	
	public override void PlatformSpecificAuthenticate() 
	{
		AuthenticateFailed();
	}
	
	// Use this to load initial achievement progress
	public override void PlatformSpecificInitaliseAchievements() 
	{				
		InitAchievementsFailed();
	}
	
	// Use this to report a specific achievement progress
	public override void PlatformSpecificAwardAchievementProgess(int achievementId, float progress) 
	{
		// Throws if the id is not in m_data; otherwise the award only lands in the pending queue.
		updateAchievementFailed(m_data[achievementId].m_achievementExternalId);		
	}
	
	public override void PlatformSpecificUpdateHighScorePoints(string scoreboard, int score) 
	{                
    }
	
}
