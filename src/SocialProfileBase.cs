/*
 * Connects a Unity game to Steam for achievements and leaderboards. Start launches two coroutines:
 * Login authenticates and then loads both config files, and ProcessPending retries failed uploads
 * every few seconds. Each config file maps names from an enum type, which a derived class supplies
 * through SettEnumTypes, to Steam IDs. Achievement state is filled from Steam's stats callback.
 * Unlocks go out through SetAchievement plus StoreStats, and scores through
 * UploadLeaderboardScore. Failures land in the pending dictionaries, which keep the highest value
 * per ID until the next pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Analytics;
using UnityEngine.SocialPlatforms.GameCenter;
using ManagedSteam;

public abstract class SocialProfileBase : MonoBehaviour 
{
	#region Configuration
	/// <summary>
	/// Login waits this long after every pass, including the first one, before it checks the stage
	/// again.
	/// </summary>
	private const float m_authenticationRetryDelay = 925; // in seconds
	private const float m_pendingUpdateDelay = 5; // Update pending achivements/leaderboards every 5 seconds
	#endregion Configuration

	private enum AuthenticationStage_e
	{
		AS_MIN = 0,
		AS_NOT_YET_ATTEMPTED = 1,
		AS_PENDING = 2,
		AS_SUCCESS = 3,
		AS_FAIL = 4,
		AS_MAX = 5,
	}

	#region Achievement Members
	public TextAsset m_achivementConfig;
	public TextAsset m_androidAchivementConfig;
	public TextAsset m_steamAchivementConfig;
	private bool m_bLoadedAchievements = false;
	private Dictionary<int, AchievementData_c> m_achievementData = new Dictionary<int,AchievementData_c>();
	private System.Type m_achievementDerrivedClassEnumType;
	/// <summary>
	/// Drives Login's loop. Authenticate moves it to AS_PENDING and then to AS_SUCCESS, and
	/// AuthenticationFailed sets AS_FAIL.
	/// </summary>
	private AuthenticationStage_e m_authenticationStage = AuthenticationStage_e.AS_NOT_YET_ATTEMPTED;
	/// <summary>
	/// Maps an internal achievement ID to the highest progress whose upload failed. ProcessPending
	/// drains it.
	/// </summary>
	private Dictionary<int, float> m_pendingAchievements = new Dictionary<int, float>();

	private class AchievementData_c
	{
		public int m_achievementInternalId;
		public string m_achievementExternalId;
		/// <summary>
		/// Set from the progress the game reports, and also overwritten with Steam's
		/// achieved-percent value when stats arrive. AchievementUnlocked only posts when it is at
		/// least 100.
		/// </summary>
		public float m_completionPercentage;
		/// <summary>
		/// True once Steam reports the achievement as achieved, or once an unlock was stored. After
		/// that, InternalEarnedAchievementProgress no longer resends it.
		/// </summary>
		public bool m_completionAuthenticated;
		public string m_descTitle;
		public string m_descUnachieved;
		public string m_descAchieved;
		
		public AchievementData_c()
		{
			m_completionPercentage = 0; m_completionAuthenticated = false;
		}
	};
	#endregion Achievement Members	
	
	#region Leaderboard Members
	public TextAsset m_leaderboardConfig;
	public TextAsset m_androidLeaderboardConfig;
	public TextAsset m_steamLeaderboardConfig;
	private bool m_bLoadedLeaderboards = false;
	private Dictionary<int, LeaderboardData_c> m_leaderboardData= new Dictionary<int,LeaderboardData_c>();
	private System.Type m_leaderboardDerrivedClassEnumType;
	private Dictionary<int, int> m_pendingLeaderboardScores = new Dictionary<int, int>();
	/// <summary>
	/// Leaderboards still waiting for a Steam handle. Lookups go one at a time, from the last entry
	/// backwards.
	/// </summary>
	private List<LeaderboardData_c> m_pendingSteamLeaderboardGets = new List<LeaderboardData_c>();
	
	private class LeaderboardData_c
	{
		/// <summary>
		/// Stays at its default value until OnFindLeaderboard fills it, so an upload made before
		/// that passes a default handle.
		/// </summary>
		public SteamTypes.LeaderboardHandle    m_leaderboardHandle;
		public string m_leaderboardID; 
		public int m_score; 

		public LeaderboardData_c(string leaderboardID)
		{
			m_leaderboardID = leaderboardID; 
			m_score = 0;
			RefreshScores();
		}

		public void RefreshScores()
		{
		
		}
	};	
	#endregion Leaderboard Members
	
	#region General Members
	/// <summary>
	/// Gates Log. Debug.Log calls in UnlockedAchievements ignore it.
	/// </summary>
	private bool m_bAchievementDebuggingEnabled = true;
	#endregion General Members
	
	protected SocialProfileBase() { }
	
	// Use this for initialization
	protected virtual void Start () 
	{
		m_authenticationStage = AuthenticationStage_e.AS_NOT_YET_ATTEMPTED;
		// Authenticate runs inside this first coroutine step, so a derived class must call
		// SettEnumTypes before base.Start. Otherwise the loaders skip their work, and Login, now
		// at AS_SUCCESS, never runs them again.
		StartCoroutine(Login());
		StartCoroutine(ProcessPending());
	}
	
	#region Properties
	/// <summary>
	/// Supplies the enum types whose member names the config files use. Both loaders do nothing
	/// while their type is null.
	/// </summary>
	protected void SettEnumTypes(System.Type achievementEnumType, System.Type leaderboardEnumType)
	{
		m_achievementDerrivedClassEnumType = achievementEnumType;
		m_leaderboardDerrivedClassEnumType = leaderboardEnumType;
	}
	#endregion Properties
	
	// Start login process. If it fails, keep retrying after a fixed delay
	IEnumerator Login()
	{
		while(m_authenticationStage != AuthenticationStage_e.AS_SUCCESS)
		{
			switch(m_authenticationStage)
			{
			case AuthenticationStage_e.AS_NOT_YET_ATTEMPTED:
			case AuthenticationStage_e.AS_FAIL:
				// A successful Authenticate sets AS_SUCCESS right away, but the loop still waits
				// one delay before it exits.
				Authenticate();
				break;
			case AuthenticationStage_e.AS_PENDING:
				break;
			}
			yield return new WaitForSeconds(m_authenticationRetryDelay);
		}
		
		yield break;
	}
	
	private void Authenticate()
	{
		m_authenticationStage = AuthenticationStage_e.AS_PENDING;

		// Without a Steam interface, the stage stays AS_PENDING, and Login's switch takes no
		// action for that stage.
		if( Steamworks.SteamInterface != null)
		{
			Steamworks.SteamInterface.Stats.LeaderboardFindResult += new 
                ResultEvent<ManagedSteam.CallbackStructures.LeaderboardFindResult>(OnFindLeaderboard);
			Steamworks.SteamInterface.Stats.UserStatsStored += new
				CallbackEvent<ManagedSteam.CallbackStructures.UserStatsStored>(UserStatsStored);
            Steamworks.SteamInterface.Stats.LeaderboardScoreUploaded += new
                ResultEvent<ManagedSteam.CallbackStructures.LeaderboardScoreUploaded>(SubmitSteamLeaderboardScoreSucceeded);

            
			// Steam needs no separate sign-in here, so success is reported at once, and this is
			// what triggers loading both configs.
			AuthenticationSucceeded( string.Empty );
		}
	}

	private void UserStatsStored(ManagedSteam.CallbackStructures.UserStatsStored value)
	{
		if(value.Result == SteamTypes.Result.OK)
		{
			// After a successful store, the stats are requested again so the local view matches
			// Steam.
			Steamworks.SteamInterface.Stats.RequestCurrentStats();
		}
		else
		{
			Log("Achievement store failed: " + value.Result);
		}
	}
	
	private void RequestNextLeaderboardFromSteam()
	{
		if( m_pendingSteamLeaderboardGets.Count > 0 )
		{
			// Asks for the last queued entry. OnFindLeaderboard receives the result, removes that
			// entry and calls back here, so the queue empties from the end.
			Steamworks.SteamInterface.Stats.FindLeaderboard(m_pendingSteamLeaderboardGets[m_pendingSteamLeaderboardGets.Count-1].m_leaderboardID);
		}
	}
	
    private void OnFindLeaderboard( ManagedSteam.CallbackStructures.LeaderboardFindResult result, bool ioFailure )
    {
        if (m_pendingSteamLeaderboardGets.Count > 0)
        {
            // The handle goes to the same last entry that was requested, and then the next one
            // is asked for. A not-found or failed result leaves only that entry with a default
            // handle.
            if (result.LeaderboardFound != 0 && !ioFailure)
            {
                m_pendingSteamLeaderboardGets[m_pendingSteamLeaderboardGets.Count - 1].m_leaderboardHandle = result.Leaderboard;
            }

            m_pendingSteamLeaderboardGets.RemoveAt(m_pendingSteamLeaderboardGets.Count - 1);

            RequestNextLeaderboardFromSteam();
        }
    }

	#region Achievement Implementation
	private void InitAchievments()
	{
		// Parse config file	
		TextAsset configFile=null;
		
		// Only the Steam config is read. Each line has the form NAME = "ExternalId";extra, and
		// anything after the first semicolon is ignored.
		configFile = m_steamAchivementConfig;
		
		if(configFile != null && m_achievementDerrivedClassEnumType != null && !m_bLoadedAchievements)
		{
			int loadCount = 0;
			string[] lines = configFile.text.Split('\n'); // split the text of the config file into lines.
			char[] achivmentTrim = new char[] {'"'};
			
			foreach(string  strLine in lines)
			{
				// Lines without '=' are skipped, which includes blank lines and a trailing empty
				// line.
				int equalPos = strLine.IndexOf('='); // Find the position of the equals character that separates the enum key name from the achievement ID string
				
				if(equalPos >=0)
				{
					// Trim also removes the '\r' that Windows line endings leave after
					// Split('\n').
					string achievementEnumName = strLine.Substring(0, equalPos).Trim();
					string RestOfLine = strLine.Substring(equalPos + 1);
					
					// Split rest of the line up into strings
					string []id_str = RestOfLine.Split(';');
					
					AchievementData_c newEntry = new AchievementData_c();
					// Whitespace is trimmed first, then surrounding quotes. For example, `
					// "ACH_WIN";x` becomes ACH_WIN.
					newEntry.m_achievementExternalId = id_str[0].Trim().Trim(achivmentTrim);
					// Enum.Parse throws on a name the enum lacks, and Add throws on a duplicate.
					// Either one stops loading before m_bLoadedAchievements is set.
					newEntry.m_achievementInternalId = (int)(System.Enum.Parse(m_achievementDerrivedClassEnumType, achievementEnumName));
					
					m_achievementData.Add(newEntry.m_achievementInternalId, newEntry);
					loadCount++;
				}
			}
			
			Log(string.Format("{0} achievements loaded from {1}", loadCount, configFile.name));
			if( Global.STEAM_VERSION )
			{
				// The handler is attached before RequestUserStats, so the reply finds it already
				// in place.
				Steamworks.SteamInterface.Stats.UserStatsReceived += 
                    new CallbackEvent<ManagedSteam.CallbackStructures.UserStatsReceived>(OnUserStatsReceived);
				Steamworks.SteamInterface.Stats.RequestUserStats(Steamworks.SteamInterface.User.GetSteamID());
			}
			
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			m_bLoadedAchievements = true;
		}
	}

    private void OnUserStatsReceived(ManagedSteam.CallbackStructures.UserStatsReceived statsCallback)
    {
        if (statsCallback.Result == SteamTypes.Result.OK)
        {
            foreach (AchievementData_c c in m_achievementData.Values)
            {
                bool authenticated;
                float completionPercentage = 0f; 
                string descTitle = "";
                string descUnachieved = "";
                string descAchieved = "";

                // Steam's achieved flag becomes m_completionAuthenticated, and the
                // achieved-percent value replaces m_completionPercentage.
                Steamworks.SteamInterface.Stats.GetAchievement(c.m_achievementExternalId, out authenticated);
                Steamworks.SteamInterface.Stats.GetAchievementAchievedPercent(c.m_achievementExternalId, out completionPercentage);

                // Steam's "desc" attribute fills both description fields, and its "name" attribute
                // gives the title.
                descAchieved = Steamworks.SteamInterface.Stats.GetAchievementDisplayAttribute(c.m_achievementExternalId, "desc");
                descUnachieved = descAchieved;
                descTitle = Steamworks.SteamInterface.Stats.GetAchievementDisplayAttribute(c.m_achievementExternalId, "name");

                c.m_completionAuthenticated = authenticated;
                c.m_completionPercentage = completionPercentage;
                c.m_descTitle = descTitle;
                c.m_descUnachieved = descUnachieved;
                c.m_descAchieved = descAchieved;
            }
        }
    }

    #endregion Achievement Implementation

    #region Leaderboard Implementation

    protected void InitLeaderboards()
	{
		// Parse config file	
		TextAsset configFile=null;
		
		configFile = m_steamLeaderboardConfig;
		
		// Uses the same line format and trimming as InitAchievments. Each entry is also queued for
		// a Steam handle lookup.
		if(configFile != null && m_leaderboardDerrivedClassEnumType != null && !m_bLoadedLeaderboards)
		{
			int loadCount = 0;
			string[] lines = configFile.text.Split('\n'); // split the text of the config file into lines.
			char[] leaderBoardTrim = new char[] {'"'};
			
			foreach(string  strLine in lines)
			{
				int equalPos = strLine.IndexOf('='); // Find the position of the equals character that separates the enum key name from the leaderboard ID string
				
				if(equalPos >=0)
				{
					string enumName = strLine.Substring(0, equalPos).Trim();
					string RestOfLine = strLine.Substring(equalPos + 1);
					
					// Split rest of the line up into strings
					string []id_str = RestOfLine.Split(';');
					
					string externalID =  id_str[0].Trim().Trim(leaderBoardTrim);
					int internalID = (int)(System.Enum.Parse(m_leaderboardDerrivedClassEnumType, enumName));
					
					LeaderboardData_c  newEntry = new LeaderboardData_c(externalID);

					m_leaderboardData.Add(internalID, newEntry);
					m_pendingSteamLeaderboardGets.Add(newEntry);
					
					loadCount++;
				}
			}

			// Starts the handle lookup chain once every entry is queued. With no entries, nothing
			// is requested.
			RequestNextLeaderboardFromSteam();
			Log(string.Format("{0} leaderboards loaded from {1}", loadCount, configFile.name));

			m_bLoadedLeaderboards = true;
		}
	}

	#endregion Leaderboard Implementation

	#region General Implementation
	protected void Log(string s)
	{
		if(m_bAchievementDebuggingEnabled)
		{
			Utilities.Log("Achievement Debugging: " + s);
		}
	}
	
	/// <summary>
	/// Keeps the highest progress per ID. For example, queuing 40 and then 75 leaves 75, and
	/// queuing 75 and then 40 also leaves 75.
	/// </summary>
	private void AddPending(int internalId, float progress )
	{
		if( m_pendingAchievements.ContainsKey(internalId) )
		{
			m_pendingAchievements[internalId] = System.Math.Max(progress, m_pendingAchievements[internalId]);
		}
		else
		{
            m_pendingAchievements.Add(internalId, progress);
        }
    }

    /// <summary>
    /// Only progress of 100 or more is sent, and only while the achievement is not yet marked
    /// achieved. Lower progress is accepted but has no effect. In the editor the method returns
    /// before doing anything.
    /// </summary>
    protected void InternalEarnedAchievementProgress( int achievementId, string sID, float progress )
	{
        if (UnityEngine.Application.isEditor)
        {
            return;
        }

		bool valid = false;
		
		if( m_achievementData.ContainsKey(achievementId) )
		{	
			valid = true;
            if (progress >= 100 && !m_achievementData[achievementId].m_completionAuthenticated)
			{
				// The progress is stored before sending, so a failed send requeues this value
				// through UpdateAchievementFailed.
				m_achievementData[achievementId].m_completionPercentage = progress;

                // SetAchievement and StoreStats run in that order. A failure at either step
                // requeues the achievement for ProcessPending. Success marks it achieved, so later
                // calls skip it.
                if (!Steamworks.SteamInterface.Stats.SetAchievement(m_achievementData[achievementId].m_achievementExternalId))
                {
                    UpdateAchievementFailed(m_achievementData[achievementId].m_achievementExternalId, "Sending to steam failed!");
                }
                else if (!Steamworks.SteamInterface.Stats.StoreStats())
                {
                    UpdateAchievementFailed(m_achievementData[achievementId].m_achievementExternalId, "Storing stats failed!");
                }
                else
                {
                    UpdateAchievementSucceeded(m_achievementData[achievementId].m_achievementExternalId, true);
                }
			}
		}

		if( !valid )
		{
			Log("Have no valid information to give achievement award with, despite request from game code to report progress.");
		}
	}
	
	private void AuthenticationSucceeded( string userID )
	{
		Log("Authentication succeeded");
		m_authenticationStage = AuthenticationStage_e.AS_SUCCESS;
		InitAchievments();
		InitLeaderboards();
	}
	
	private void AuthenticationFailed( string error )
	{
		Log("Authentication failed: " + error);
		m_authenticationStage = AuthenticationStage_e.AS_FAIL;
	}
	
	/// <summary>
	/// Maps the external ID back to its internal key with a linear search, then requeues the stored
	/// percentage. An unknown ID is only logged.
	/// </summary>
	private void UpdateAchievementFailed(string achievementId, string error)
	{
		Log(string.Format("Failed to update achievement{0} because of error: {1}", achievementId, error));
		
		foreach( int internalID in m_achievementData.Keys)
		{
			if(m_achievementData[internalID].m_achievementExternalId == achievementId)
			{
				AddPending(internalID, m_achievementData[internalID].m_completionPercentage); // Add achievement to pending list to attempt upload later.
				break;
			}
		}
	}
	
	/// <summary>
	/// Uses the same reverse lookup as UpdateAchievementFailed, so only the first entry with a
	/// matching external ID is marked.
	/// </summary>
	private void UpdateAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		foreach( int internalID in m_achievementData.Keys)
		{
			if(m_achievementData[internalID].m_achievementExternalId == achievementId)
			{
				AchievementUnlocked(internalID);
				break;
			}
		}
	}
	
	private void SubmitLeaderboardScoreFailed(string leaderboardID, string error)
	{
		Log(string.Format("Failed to update leaderboard{0} because of error: {1}", leaderboardID, error));
		
		foreach( int internalID in m_leaderboardData.Keys)
		{
			if(m_leaderboardData[internalID].m_leaderboardID == leaderboardID)
			{
				AddPendingLeaderboard(internalID, m_leaderboardData[internalID].m_score); // Add leaderboard to pending list to attempt upload later.
				break;
			}
		}
	}
	
	private void SubmitLeaderboardScoreSucceeded(string leaderboardID, Dictionary<string, object> extraData)
	{
		Log("Updated leaderboard score for board: " + leaderboardID);
	}

    /// <summary>
    /// The board name is fixed, so a failure is requeued only if a config entry's ID is exactly
    /// "High Scores". With ioFailure set, the Success check still runs afterwards.
    /// </summary>
    private void SubmitSteamLeaderboardScoreSucceeded(ManagedSteam.CallbackStructures.LeaderboardScoreUploaded value, bool ioFailure)
    {
        if (ioFailure)
        {
            SubmitLeaderboardScoreFailed("High Scores", "ioFailure!");
        }
        
        if (value.Success != 0)
        {
            SubmitLeaderboardScoreSucceeded("High Scores", null);
        }
        else
        {
            SubmitLeaderboardScoreFailed("High Scores", "Other error!");
        }
    }

	private void AchievementUnlocked(int achievementId)
	{
		// Once this flag is set, InternalEarnedAchievementProgress will not resend the
		// achievement.
		m_achievementData[achievementId].m_completionAuthenticated = true;
		if( m_achievementData[achievementId].m_completionPercentage >= 100 )
		{
			// On the InternalEarnedAchievementProgress path the percentage was just set to at
			// least 100, so the post is made.
			SocialNetwork.S_Instance().Post("I just unlocked the achievement " + m_achievementData[achievementId].m_descTitle + " in Storm of Vengeance", SocialNetwork_e.SN_AnyAvailable, false);
		}
	}
	
	protected void InternalSubmitLeaderboardScore(int leaderboardID, int score)
	{
		if( m_leaderboardData.ContainsKey(leaderboardID) )
		{
			// The score is saved first so that SubmitLeaderboardScoreFailed can requeue it.
			// KeepBest means Steam keeps the higher of the old and new scores.
			m_leaderboardData[leaderboardID].m_score = score;

            Steamworks.SteamInterface.Stats.UploadLeaderboardScore(m_leaderboardData[leaderboardID].m_leaderboardHandle, SteamTypes.LeaderboardUploadScoreMethod.KeepBest, score, new int[1]);
        }
		else
		{
			Log("Trying to submit score to invalid leaderboard. Name is: " + leaderboardID);
		}
	}
	
	protected void InternalShowLeaderboard(int leaderboardID)
	{
		// Lets use the steam overlay
		Steamworks.SteamInterface.Friends.ActivateGameOverlayToWebPage("http://steamcommunity.com/stats/TF2/leaderboards");
	}
	
	/// <summary>
	/// Keeps the highest score per board, in the same way as AddPending.
	/// </summary>
	private void AddPendingLeaderboard(int leaderboardID, int score)
	{
		if( m_pendingLeaderboardScores.ContainsKey(leaderboardID) )
		{
			m_pendingLeaderboardScores[leaderboardID] = System.Math.Max(score, m_pendingLeaderboardScores[leaderboardID]);
		}
		else
		{
			m_pendingLeaderboardScores.Add(leaderboardID, score);
		}
	}
	
	// Coroutine to attempt posting of pending achievements awards and leaderboard scores
	IEnumerator ProcessPending()
	{        
        while( true )
		{
			// Nothing is sent before authentication, but queued entries are kept until it
			// succeeds.
			if( m_authenticationStage == AuthenticationStage_e.AS_SUCCESS)
			{
				if( m_pendingAchievements.Count > 0 )
				{
					// Take copy of the pending achievements and clear main queue
					Dictionary<int, float> toProcess = new Dictionary<int, float>(m_pendingAchievements);
                    // The queue is copied and then cleared because retries inside the loop can
                    // call AddPending again. Adding to the dictionary being enumerated would
                    // throw, and the copy also stops an entry from being retried twice in one
                    // pass.
                    m_pendingAchievements.Clear();
					
					// Iterate over each achievement sending update
					foreach(int id in toProcess.Keys)
					{
						InternalEarnedAchievementProgress(id, id.ToString(), toProcess[id]);
					}
				}
				
				if( m_pendingLeaderboardScores.Count > 0 )
				{
					// Take copy of the pending leaderboards and clear main queue
					Dictionary<int, int> toProcess = new Dictionary<int, int>(m_pendingLeaderboardScores);
					m_pendingLeaderboardScores.Clear();
					
					// Iterate over each leaderboard sending update
					foreach(int id in toProcess.Keys)
					{
						InternalSubmitLeaderboardScore(id, toProcess[id]);
					}
				}
			}
			
			yield return new WaitForSeconds(m_pendingUpdateDelay);
        }
	}

	#endregion General Implementation

	#region QA
	//-------------------------------------------------------------------------
	public List<string> UnlockedAchievements()
	{
		List<string> result = new List<string>();
		
		foreach(KeyValuePair<int, AchievementData_c> item in m_achievementData)
		{
			Debug.Log("checking: "+ item.Value.m_descTitle);
			Debug.Log("unlocked: "+ item.Value.m_completionAuthenticated);
			Debug.Log("Completion:" + item.Value.m_completionPercentage);
			if(item.Value.m_completionAuthenticated)
			{
				result.Add(item.Value.m_descTitle);
			}
		}
		
		return result;
	}

    #endregion QA
}
