/*
 * Connects the shared achievement and leaderboard logic to Amazon GameCircle. Awake subscribes
 * handlers to the client events; PlatformSpecificAuthenticate starts the client, and its ready
 * event reports success to the base class, which loads the amazonAchievements config and calls
 * PlatformSpecificInitaliseAchievements to request the player's achievements. The succeeded event
 * copies each matching achievement's progress and unlock state into m_data, and failed award
 * events hand the external id back so the base class can queue a retry.
 */
using UnityEngine;
using System.Collections.Generic;

internal class SocialProfileAmazon : SocialProfilePlatformSpecifc 
{
	void Awake() 
	{
		// Listen to service and achievement events.
		AGSClient.ServiceReadyEvent += serviceReadyHandler;
		AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
		AGSAchievementsClient.RequestAchievementsFailedEvent += RequestAchievementsFailedEvent;
		AGSAchievementsClient.RequestAchievementsSucceededEvent += RequestAchievementsSucceededEvent;
		AGSAchievementsClient.UpdateAchievementFailedEvent += UpdateAchievementFailedEvent;
		AGSAchievementsClient.UpdateAchievementSucceededEvent += updateAchievementSucceeded;
	}
	protected override TextAsset RetrieveAchievementConfig() {
		return Resources.Load("amazonAchievements") as TextAsset;
	}
	public override void PlatformSpecificAuthenticate() 
	{
		// init the service synchronously
		bool enableServiceCallsLoggingToAndroidLogCat = false;
		bool enableServiceAuthenticationAtInitalization = true;
		bool enableGameCircleServiceOperationsDebugLogging = false;
		// The second flag asks GameCircle to authenticate during initialisation; the outcome
		// arrives later through ServiceReadyEvent or ServiceNotReadyEvent.
		AGSClient.Init(enableServiceCallsLoggingToAndroidLogCat, enableServiceAuthenticationAtInitalization, enableGameCircleServiceOperationsDebugLogging);				
	}
	private void serviceReadyHandler() {
		// Now ready to show leaderboards and achievements UI
		AuthenticateSuceeded();
	}
	private void serviceNotReadyHandler(string error) {
		AuthenticateFailed();
		Utilities.LogError("Unable to initalise Amazon GameCircle: " + error);
	}
	public override void PlatformSpecificInitaliseAchievements() 
	{
        AGSAchievementsClient.RequestAchievements();
    }
	public void RequestAchievementsSucceededEvent(List<AGSAchievement> achievements)
	{
        // Authenticate the achievement progress
        foreach (AGSAchievement achievement in achievements)
        {
            // Matching is by external id; the inner loop stops at the first config entry with that
            // id.
            foreach (KeyValuePair<int, AchievementData_c> pair in m_data)
            {
                if (pair.Value.m_achievementExternalId == achievement.id)
                {
                    Log(string.Format("{0} progress authenticated.", pair.Value.m_achievementExternalId));
                    pair.Value.m_completionPercentage = achievement.progress;
                    pair.Value.m_completionAuthenticated = achievement.isUnlocked;
                    break;
                }
            }                
        }
	}
	public void RequestAchievementsFailedEvent(string error)
	{
		Utilities.LogError("Unable to get achievements from Amazon: " + error);
	}
	public override void PlatformSpecificAwardAchievementProgess(int achievementId, float progress) 
	{
        // Progress is sent whatever its value; an id absent from m_data, as before the config has
        // loaded, is only logged.
        if (m_data.ContainsKey(achievementId))
        {
            AGSAchievementsClient.UpdateAchievementProgress(m_data[achievementId].m_achievementExternalId, progress);            
        }
        else
        {
            Utilities.Log("Failed to find achievement key: " + achievementId);
            Utilities.Log("Has the GameCircle Manager failed to initialise?");
        }

    }
	void UpdateAchievementFailedEvent(string achievementId, string error) 
	{
		Utilities.LogError("Unable to award " + achievementId + ": " + error);
		// Lets the base class re-queue this achievement's last recorded progress for a later
		// resend.
		updateAchievementFailed(achievementId);		
	}
	public override void PlatformSpecificUpdateHighScorePoints(string scoreboard, int score) 
	{
		AGSLeaderboardsClient.SubmitScore(scoreboard, score);
    }
}
