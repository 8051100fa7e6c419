/*
 * Connects the shared achievement and leaderboard logic to Google Play Games. Awake subscribes to
 * the authentication and unlock events and initialises the service before base.Awake starts
 * authentication, so results are not raised with no handler attached. A successful sign-in leads
 * the base class to load androidAchievements and call PlatformSpecificInitaliseAchievements, which
 * reads all achievement metadata at once and reports whether any came back.
 */
using UnityEngine;
using System.Collections.Generic;

internal class SocialProfileGooglePlay : SocialProfilePlatformSpecifc 
{
	public override void Awake()
	{    
        Log("Starting up google play!");
		GPGManager.authenticationSucceededEvent += serviceReadyHandler;
		GPGManager.authenticationFailedEvent += serviceNotReadyHandler; 
		GPGManager.unlockAchievementFailedEvent += UpdateAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent += UpdateAchievementSucceededEvent;

		PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
		base.Awake();
	}
	
	protected override TextAsset RetrieveAchievementConfig() {
		return Resources.Load("androidAchievements") as TextAsset;
	}
	
	public override void PlatformSpecificAuthenticate()    
	{
		Log("Authenticating");
		// An existing session succeeds at once; otherwise the result comes later through
		// serviceReadyHandler or serviceNotReadyHandler.
		if (PlayGameServices.isSignedIn()) {
			Log("already signed in");
			AuthenticateSuceeded();
		}
		else {
			Log("Sigining in.");	
            PlayGameServices.authenticate ();
		}
	}
	
	void serviceReadyHandler(string UserID)
	{
		AuthenticateSuceeded();
	}
	
	void serviceNotReadyHandler(string error)
	{
		AuthenticateFailed();
		Log("Unable to initalise Google Play: " + error);
	}	

	public override void PlatformSpecificInitaliseAchievements()  
	{		
		Log("Initalising achievements");
    	List<GPGAchievementMetadata> achievements = PlayGameServices.getAllAchievementMetadata();
		// An empty metadata list counts as failure and leaves the achievements marked as not
		// loaded.
		if (achievements.Count > 0) {
			foreach (GPGAchievementMetadata gpgAchievement in achievements) {
				foreach (KeyValuePair<int, AchievementData_c> pair in m_data) {
					if (pair.Value.m_achievementExternalId == gpgAchievement.achievementId) {
						Log (string.Format("{0} progress authenticated.",pair.Value.m_achievementExternalId));
						pair.Value.m_completionPercentage = (float) gpgAchievement.progress;
						Log ("Achevement state: " + gpgAchievement.state);
						// Only a state of 0 marks the entry as authenticated.
						pair.Value.m_completionAuthenticated = gpgAchievement.state == 0 ;
						break;
					}
				}
			}
			InitAchievementsSucceeded();
		}
		else {
			InitAchievementsFailed();
		}
	}
	
	public override void PlatformSpecificAwardAchievementProgess(int achievementId, float progress)  
	{
		// Only progress of 100 or more unlocks; smaller values are ignored here, not queued.
		if (progress >= 100f) {
			if (m_data.ContainsKey(achievementId)) {
		        PlayGameServices.unlockAchievement(m_data[achievementId].m_achievementExternalId, true);		 
			}
			else {
				Log("Can't find key: " + achievementId);
			}
		}
	}
	void UpdateAchievementSucceededEvent(string achievementId, bool newlyUnlocked) 
	{            
		Log("Successfully Awarded " + achievementId);
		updateAchievementSucceeded(achievementId);
	}
	void UpdateAchievementFailedEvent(string achievementId, string error) 
	{
		Log("Unable to award " + achievementId + ": " + error);
		updateAchievementFailed(achievementId);		
	}
	public override void PlatformSpecificUpdateHighScorePoints(string scoreboard, int score)  
	{        
		PlayGameServices.submitScore(scoreboard, score );		
    }
}
