// Stand-in for the Google Play Game Services plugin (PlayGameServices, GPGManager,
// GPGAchievementMetadata). Signed out and offline: sign-in always fails through
// GPGManager.authenticationFailedEvent, unlocks and scores are recorded in SdkCallLog.calls and
// refused. Only the members SocialProfileGooglePlay.cs calls are here.
using System;
using System.Collections.Generic;

/// <summary>
/// One achievement as the service describes it.
/// </summary>
public class GPGAchievementMetadata
{
	public string achievementId;
	/// <summary>0 to 100.</summary>
	public double progress;
	/// <summary>0 stands for unlocked (SocialProfileGooglePlay reads it so).</summary>
	public int state;
}

/// <summary>
/// The service's events. The stand-in raises only the failure ones.
/// </summary>
public static class GPGManager
{
#pragma warning disable CS0067
	public static event Action<string> authenticationSucceededEvent;
#pragma warning restore CS0067
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
#pragma warning disable CS0067
	public static event Action<string, bool> unlockAchievementSucceededEvent;
#pragma warning restore CS0067

	internal static void RaiseAuthenticationFailed(string error)
	{
		if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent(error);
		}
	}

	internal static void RaiseUnlockAchievementFailed(string achievementId, string error)
	{
		if (unlockAchievementFailedEvent != null)
		{
			unlockAchievementFailedEvent(achievementId, error);
		}
	}
}

/// <summary>
/// The calls into the service. Nobody is ever signed in here.
/// </summary>
public static class PlayGameServices
{
	public const string NOT_SIGNED_IN = "not signed in (offline stand-in)";

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		SdkCallLog.Record("PlayGameServices", "init", "recorded", clientId, requestAppStateScope, fetchMetadataAfterAuthentication, pauseUnityWhileShowingFullScreenViews);
	}

	public static bool isSignedIn()
	{
		return false;
	}

	/// <summary>
	/// Sign-in cannot succeed offline: the failure event fires at once.
	/// </summary>
	public static void authenticate()
	{
		SdkCallLog.Record("PlayGameServices", "authenticate", "failed: " + NOT_SIGNED_IN);
		GPGManager.RaiseAuthenticationFailed(NOT_SIGNED_IN);
	}

	/// <summary>
	/// Signed out, so the service knows no achievements.
	/// </summary>
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		return new List<GPGAchievementMetadata>();
	}

	/// <summary>
	/// Recorded and refused through unlockAchievementFailedEvent.
	/// </summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		SdkCallLog.Record("PlayGameServices", "unlockAchievement", "refused: " + NOT_SIGNED_IN, achievementId, showsCompletionNotification);
		GPGManager.RaiseUnlockAchievementFailed(achievementId, NOT_SIGNED_IN);
	}

	/// <summary>
	/// Recorded and refused; the plugin has no score result event for the game to hear.
	/// </summary>
	public static void submitScore(string leaderboardId, long score)
	{
		SdkCallLog.Record("PlayGameServices", "submitScore", "refused: " + NOT_SIGNED_IN, leaderboardId, score);
	}
}
