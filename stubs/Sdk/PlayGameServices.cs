// Stand-in for the Google Play Game Services plugin (PlayGameServices, GPGManager,
// GPGAchievementMetadata). Sign-in signs in a local stand-in player through
// GPGManager.authenticationSucceededEvent; unlocked achievements and submitted scores are kept in
// memory and answered from what the game gave. Each call is recorded in SdkCallLog.calls; nothing
// is sent. Only the members SocialProfileGooglePlay.cs calls are here.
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
/// The service's events.
/// </summary>
public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
#pragma warning disable CS0067
	public static event Action<string> authenticationFailedEvent;
#pragma warning restore CS0067
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;

	internal static void RaiseAuthenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null)
		{
			authenticationSucceededEvent(playerId);
		}
	}

	internal static void RaiseUnlockAchievementFailed(string achievementId, string error)
	{
		if (unlockAchievementFailedEvent != null)
		{
			unlockAchievementFailedEvent(achievementId, error);
		}
	}

	internal static void RaiseUnlockAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (unlockAchievementSucceededEvent != null)
		{
			unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
		}
	}
}

/// <summary>
/// The calls into the service, for one local stand-in player.
/// </summary>
public static class PlayGameServices
{
	public const string LOCAL_PLAYER = "local stand-in player";
	public const string NOT_SIGNED_IN = "not signed in";

	private static bool signedIn;
	private static readonly List<string> unlocked = new List<string>();
	private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		SdkCallLog.Record("PlayGameServices", "init", "recorded", clientId, requestAppStateScope, fetchMetadataAfterAuthentication, pauseUnityWhileShowingFullScreenViews);
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	/// <summary>
	/// Signs the local player in and answers through authenticationSucceededEvent.
	/// </summary>
	public static void authenticate()
	{
		signedIn = true;
		SdkCallLog.Record("PlayGameServices", "authenticate", "signed in: " + LOCAL_PLAYER);
		GPGManager.RaiseAuthenticationSucceeded(LOCAL_PLAYER);
	}

	/// <summary>
	/// The achievements the player has unlocked, each at 100 and in state 0.
	/// </summary>
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
		foreach (string id in unlocked)
		{
			GPGAchievementMetadata metadata = new GPGAchievementMetadata();
			metadata.achievementId = id;
			metadata.progress = 100;
			metadata.state = 0;
			list.Add(metadata);
		}
		SdkCallLog.Record("PlayGameServices", "getAllAchievementMetadata", list.Count + " achievements");
		return list;
	}

	/// <summary>
	/// Unlocks the achievement for the signed-in player; the succeeded event says whether it is
	/// new. Signed out, it is refused through unlockAchievementFailedEvent.
	/// </summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!signedIn)
		{
			SdkCallLog.Record("PlayGameServices", "unlockAchievement", "refused: " + NOT_SIGNED_IN, achievementId, showsCompletionNotification);
			GPGManager.RaiseUnlockAchievementFailed(achievementId, NOT_SIGNED_IN);
			return;
		}
		bool newlyUnlocked = !unlocked.Contains(achievementId);
		if (newlyUnlocked)
		{
			unlocked.Add(achievementId);
		}
		SdkCallLog.Record("PlayGameServices", "unlockAchievement", newlyUnlocked ? "unlocked" : "already unlocked", achievementId, showsCompletionNotification);
		GPGManager.RaiseUnlockAchievementSucceeded(achievementId, newlyUnlocked);
	}

	/// <summary>
	/// Keeps the player's best score on each leaderboard; signed out, it is refused.
	/// </summary>
	public static void submitScore(string leaderboardId, long score)
	{
		if (!signedIn)
		{
			SdkCallLog.Record("PlayGameServices", "submitScore", "refused: " + NOT_SIGNED_IN, leaderboardId, score);
			return;
		}
		long best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best)
		{
			scores[leaderboardId] = score;
		}
		SdkCallLog.Record("PlayGameServices", "submitScore", "recorded, best " + scores[leaderboardId], leaderboardId, score);
	}
}
