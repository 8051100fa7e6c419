// Stand-in for the Amazon GameCircle plugin (AGSClient, AGSAchievementsClient,
// AGSLeaderboardsClient, AGSAchievement). Signed out and offline: Init raises
// AGSClient.ServiceNotReadyEvent, achievement requests and updates raise their failure events,
// scores are refused; every call is recorded in SdkCallLog.calls. Only the members
// SocialProfileAmazon.cs calls are here.
using System;
using System.Collections.Generic;

/// <summary>
/// One achievement as the service describes it.
/// </summary>
public class AGSAchievement
{
	public string id;
	/// <summary>0 to 100.</summary>
	public float progress;
	public bool isUnlocked;
}

/// <summary>
/// Service start-up. The service is never ready here.
/// </summary>
public static class AGSClient
{
	public const string NOT_READY = "service not ready (offline stand-in)";

	// Never raised: the service is never ready here.
#pragma warning disable CS0067
	public static event Action ServiceReadyEvent;
#pragma warning restore CS0067
	public static event Action<string> ServiceNotReadyEvent;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		SdkCallLog.Record("AGSClient", "Init", "failed: " + NOT_READY, supportsLeaderboards, supportsAchievements, supportsWhispersync);
		if (ServiceNotReadyEvent != null)
		{
			ServiceNotReadyEvent(NOT_READY);
		}
	}
}

/// <summary>
/// Achievement calls: recorded and answered with their failure events.
/// </summary>
public static class AGSAchievementsClient
{
	public static event Action<string> RequestAchievementsFailedEvent;
#pragma warning disable CS0067
	public static event Action<List<AGSAchievement>> RequestAchievementsSucceededEvent;
#pragma warning restore CS0067
	public static event Action<string, string> UpdateAchievementFailedEvent;
#pragma warning disable CS0067
	public static event Action<string> UpdateAchievementSucceededEvent;
#pragma warning restore CS0067

	public static void RequestAchievements()
	{
		SdkCallLog.Record("AGSAchievementsClient", "RequestAchievements", "refused: " + AGSClient.NOT_READY);
		if (RequestAchievementsFailedEvent != null)
		{
			RequestAchievementsFailedEvent(AGSClient.NOT_READY);
		}
	}

	public static void UpdateAchievementProgress(string achievementId, float progress)
	{
		SdkCallLog.Record("AGSAchievementsClient", "UpdateAchievementProgress", "refused: " + AGSClient.NOT_READY, achievementId, progress);
		if (UpdateAchievementFailedEvent != null)
		{
			UpdateAchievementFailedEvent(achievementId, AGSClient.NOT_READY);
		}
	}
}

/// <summary>
/// Leaderboard calls: recorded and refused (the game listens to no result event for them).
/// </summary>
public static class AGSLeaderboardsClient
{
	public static void SubmitScore(string leaderboardId, long score)
	{
		SdkCallLog.Record("AGSLeaderboardsClient", "SubmitScore", "refused: " + AGSClient.NOT_READY, leaderboardId, score);
	}
}
