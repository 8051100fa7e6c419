// Stand-in for the Steamworks wrapper (ManagedSteam and the Steamworks holder of its interface).
// Signed out and offline: no Steam client runs here, so Steamworks.SteamInterface stays null and
// SocialProfileBase's sign-in never succeeds. Should an interface be made anyway, its
// achievement and leaderboard calls are recorded in SdkCallLog.calls and refused. Only the members
// SocialProfileBase.cs uses are here.

/// <summary>
/// Holds the running Steam interface: null, since no Steam client runs here.
/// </summary>
public static class Steamworks
{
	public static ManagedSteam.Steam SteamInterface = null;
}

namespace ManagedSteam
{
	public delegate void CallbackEvent<T>(T value);
	public delegate void ResultEvent<T>(T value, bool ioFailure);

	/// <summary>
	/// Steam's value types.
	/// </summary>
	public static class SteamTypes
	{
		public enum Result
		{
			OK = 1
		}

		public enum LeaderboardUploadScoreMethod
		{
			KeepBest = 1
		}

		public struct SteamID
		{
			public ulong value;
		}

		public struct LeaderboardHandle
		{
			public ulong value;
		}
	}

	/// <summary>
	/// The interface of a running Steam client.
	/// </summary>
	public class Steam
	{
		public Stats Stats = new Stats();
		public User User = new User();
		public Friends Friends = new Friends();

		internal Steam()
		{
		}
	}

	public class User
	{
		/// <summary>
		/// Nobody is logged in: the empty id.
		/// </summary>
		public SteamTypes.SteamID GetSteamID()
		{
			return new SteamTypes.SteamID();
		}
	}

	public class Friends
	{
		public void ActivateGameOverlayToWebPage(string url)
		{
			SdkCallLog.Record("Steam.Friends", "ActivateGameOverlayToWebPage", "refused: offline", url);
		}
	}

	/// <summary>
	/// Achievements and leaderboards: every call is recorded and refused.
	/// </summary>
	public class Stats
	{
		// Never raised: no stats are ever received or stored offline.
#pragma warning disable CS0067
		public event CallbackEvent<CallbackStructures.UserStatsReceived> UserStatsReceived;
		public event CallbackEvent<CallbackStructures.UserStatsStored> UserStatsStored;
#pragma warning restore CS0067
		public event ResultEvent<CallbackStructures.LeaderboardFindResult> LeaderboardFindResult;
		public event ResultEvent<CallbackStructures.LeaderboardScoreUploaded> LeaderboardScoreUploaded;

		public bool RequestCurrentStats()
		{
			SdkCallLog.Record("Steam.Stats", "RequestCurrentStats", "refused: offline");
			return false;
		}

		public bool RequestUserStats(SteamTypes.SteamID user)
		{
			SdkCallLog.Record("Steam.Stats", "RequestUserStats", "refused: offline", user.value);
			return false;
		}

		public bool GetAchievement(string name, out bool achieved)
		{
			achieved = false;
			return false;
		}

		public bool GetAchievementAchievedPercent(string name, out float percent)
		{
			percent = 0.0f;
			return false;
		}

		public string GetAchievementDisplayAttribute(string name, string key)
		{
			return string.Empty;
		}

		public bool SetAchievement(string name)
		{
			SdkCallLog.Record("Steam.Stats", "SetAchievement", "refused: offline", name);
			return false;
		}

		public bool StoreStats()
		{
			SdkCallLog.Record("Steam.Stats", "StoreStats", "refused: offline");
			return false;
		}

		/// <summary>
		/// Answers at once that no board was found.
		/// </summary>
		public void FindLeaderboard(string name)
		{
			SdkCallLog.Record("Steam.Stats", "FindLeaderboard", "refused: offline", name);
			if (LeaderboardFindResult != null)
			{
				LeaderboardFindResult(new CallbackStructures.LeaderboardFindResult(), true);
			}
		}

		/// <summary>
		/// Answers at once that the upload failed.
		/// </summary>
		public void UploadLeaderboardScore(SteamTypes.LeaderboardHandle board, SteamTypes.LeaderboardUploadScoreMethod method, int score, int[] details)
		{
			SdkCallLog.Record("Steam.Stats", "UploadLeaderboardScore", "refused: offline", board.value, method, score);
			if (LeaderboardScoreUploaded != null)
			{
				LeaderboardScoreUploaded(new CallbackStructures.LeaderboardScoreUploaded(), true);
			}
		}
	}
}

namespace ManagedSteam.CallbackStructures
{
	public struct UserStatsReceived
	{
		public SteamTypes.Result Result;
	}

	public struct UserStatsStored
	{
		public SteamTypes.Result Result;
	}

	public struct LeaderboardFindResult
	{
		public SteamTypes.LeaderboardHandle Leaderboard;
		/// <summary>0 when no board was found.</summary>
		public byte LeaderboardFound;
	}

	public struct LeaderboardScoreUploaded
	{
		/// <summary>0 when the upload failed.</summary>
		public byte Success;
	}
}
