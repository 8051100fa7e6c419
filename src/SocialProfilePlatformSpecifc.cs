/*
 * Holds the platform-independent side of achievements: authentication state, the table mapping
 * internal achievement ids to a platform's external ids, and a queue of progress reports to
 * resend. Subclasses implement the abstract hooks and call back AuthenticateSuceeded,
 * AuthenticateFailed, InitAchievementsSucceeded or Failed, and updateAchievementSucceeded or
 * Failed as their service responds. Awake starts authentication; on success the config text asset
 * is parsed into m_data, the platform's achievement state is loaded, and a coroutine starts that
 * every five seconds resends queued progress while authenticated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// This class is used as a simple abstraction. Override all the methods and you should be done.
// Refer to SocialProfileAmazon as an example of how to implement this class.
public abstract class SocialProfilePlatformSpecifc : MonoBehaviour {
	
	// If a platform reports a failed update through updateAchievementFailed(externalId), the progress
	// is queued and resubmitted periodically while authenticated.
	//
	// m_authenticationRetryDelay is in seconds.
	protected const float m_authenticationRetryDelay = 5.0f; // seconds
	/// <summary>
	/// Seconds between passes of ProcessPending.
	/// </summary>
	protected const float m_pendingUpdateDelay = 5.0f;
	/// <summary>
	/// Becomes true only through InitAchievementsSucceeded; while false, each successful
	/// authentication re-parses the config.
	/// </summary>
	protected bool m_bLoadedAchievements = false;

	protected SocialProfilePlatformSpecifc() {}

	// Override all methods below
	protected abstract TextAsset RetrieveAchievementConfig();
	public abstract void PlatformSpecificAuthenticate();
	public abstract void PlatformSpecificInitaliseAchievements();
	public abstract void PlatformSpecificAwardAchievementProgess(int achievementId, float progress);

	public abstract void PlatformSpecificUpdateHighScorePoints(string scoreBoard, int score);
	
	protected enum AuthenticationStage_e
	{
		AS_MIN,
		AS_NOT_YET_ATTEMPTED,
		AS_PENDING,
		AS_SUCCESS,
		AS_FAIL,
		AS_MAX,
	};
	
	// Behind the scenes details
	protected class AchievementData_c
	{
        public AchievementData_c()
        {
            m_completionPercentage = 0.0f;
            m_completionAuthenticated = false;
        }

        public SocialProfile.AchievementID_e m_achievementInternalId; // This will hold the same value as the key in the map
        public string m_achievementExternalId;
        public float m_completionPercentage; // 0-100
        public bool m_completionAuthenticated; // whether this have been authenticated from the sharing service

        public bool m_bOriginalAchievement
        {
            get
            {
                return true;
            }

        }
	};
	
	/// <summary>
	/// Keyed by the internal enum value cast to int, filled from the config file in
	/// InitAchievments.
	/// </summary>
	protected Dictionary<int,AchievementData_c> m_data = new Dictionary<int, AchievementData_c>();
	
	protected AuthenticationStage_e m_authenticationStage = AuthenticationStage_e.AS_NOT_YET_ATTEMPTED;
	/// <summary>
	/// Internal id to the highest progress awaiting a resend.
	/// </summary>
	protected Dictionary<int,float> m_pendingAchievements = new Dictionary<int, float>();
	
	protected static SocialProfile s_instance = null;
	public static SocialProfile S_Instance() { return s_instance; }

	// Use this for initialization
	public virtual void Awake () 
	{
		m_authenticationStage = AuthenticationStage_e.AS_NOT_YET_ATTEMPTED;
		// Subclasses that subscribe to platform events should call this after subscribing, as
		// SocialProfileGooglePlay does, because authentication may report back at once.
		Authenticate();
	}

	// Call this, initiates authentication and waits until one way or another its settled on uthenticating or failing
	public void Authenticate() 
	{	
		// A second call while pending is only warned about; the platform authentication is still
		// started again.
		if (m_authenticationStage == AuthenticationStage_e.AS_PENDING) {
			Utilities.LogWarning("Authenticate already in progress");
		}		
		m_authenticationStage = AuthenticationStage_e.AS_PENDING;
		PlatformSpecificAuthenticate();
	}

	
	protected void AuthenticateSuceeded()
	{
		// The stage is set first so the pending processor sees AS_SUCCESS on its first pass, which
		// runs as soon as the coroutine starts.
		m_authenticationStage = AuthenticationStage_e.AS_SUCCESS;
		InitAchievments();
		StartProcessPending();
	}
	protected void AuthenticateFailed()
	{
		m_authenticationStage = AuthenticationStage_e.AS_FAIL;
	}
	
	private void InitAchievments() 
	{
        TextAsset config = RetrieveAchievementConfig();
        Utilities.Log("Initing achievements");
        if (config != null) {
            Utilities.Log("has config");
            if (!m_bLoadedAchievements)
            {
                Utilities.Log("not already loaded");
                // Each config line has the form NAME = "externalId"; where NAME must be an
                // AchievementID_e member name. For A_LST_ACHIEVEMENT_1 = "ext1"; the key is 1 and
                // the external id is ext1, with quotes and spaces trimmed and any fields after the
                // first semicolon ignored. Lines without '=' are skipped; an unknown name makes
                // Enum.Parse throw, and a repeated name makes m_data.Add throw.
                m_data.Clear();
                int achievementsLoaded = 0;
                string [] lines = config.text.Split('\n');
                char[] quoteSplitter = { '"' };
                foreach (string line in lines) {
                    Utilities.Log("line: " + line);
                    int assignmentIndex = line.IndexOf('=');
                    if (assignmentIndex >= 0) {
                        string internalId = line.Substring(0,assignmentIndex).Trim();
                        string remainder = line.Substring(assignmentIndex+1);
                        string[] fields = remainder.Split(';');
                        AchievementData_c data = new AchievementData_c();
                        data.m_achievementExternalId = fields[0].Trim().Trim(quoteSplitter);
                        data.m_achievementInternalId = (SocialProfile.AchievementID_e)System.Enum.Parse(typeof(SocialProfile.AchievementID_e),internalId);
                        Utilities.Log("adding with id " + data.m_achievementInternalId);
                        m_data.Add((int)data.m_achievementInternalId,data);
                        ++achievementsLoaded;
                    }
                }	
                // Called once parsing finishes, so the platform can match its results against
                // m_data.
                PlatformSpecificInitaliseAchievements();
            }
        }
	}
	
	protected void InitAchievementsSucceeded() 
	{	
		m_bLoadedAchievements = true;
	}
	
	protected void InitAchievementsFailed() 
	{	
		m_bLoadedAchievements = false;
	}
	
	// Use this to report a specific achievement progress
	public void EarnedAchievementProgress(int achievementId, float progress) 
	{
		// In the editor nothing is recorded or sent.
		if (Application.isEditor)
			return; // don't want to submit achievements while testing in editor
		bool bFoundAchievement = false;	
		// This range check only chooses a log message; whether progress is sent depends solely on
		// m_data holding the id.
		if (achievementId > 0 && achievementId < ((int)SocialProfile.AchievementID_e.A_MAX)) {
			Log("awarding known achievement: ".ToString() + achievementId);
		}
		else {
			Log("potentially DLC added achievement, awarding if possible.");
		}
		if (m_data.ContainsKey(achievementId)) {
			bFoundAchievement = true;
			// Stored before forwarding so updateAchievementFailed can queue this value if the
			// platform rejects it.
			m_data[achievementId].m_completionPercentage = progress;
		    PlatformSpecificAwardAchievementProgess(achievementId,progress);
		}
		if (!bFoundAchievement) {
			Log("Have no valid information to give achievement award with, despite request from game code to report progress.");
		}	
	}
	

	
	protected void updateAchievementFailed(string achievementId) 
	{
		SocialProfile.AchievementID_e achievement = SocialProfile.AchievementID_e.A_MIN;
		// Searches from A_LST_ACHIEVEMENT_1 upward; every id up to the match must be in m_data,
		// since the indexer throws on a missing key. A_MIN stays as the not-found marker.
		for (SocialProfile.AchievementID_e i = (SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_1); i < (SocialProfile.AchievementID_e.A_MAX); ++i) {
			if (m_data[(int)i].m_achievementExternalId == achievementId) {
				achievement = i;
				break;
			}
		}
		if (achievement != SocialProfile.AchievementID_e.A_MIN) {
			Log ("Failed to report progress, adding to pending.");
			AddPending((int)achievement,m_data[(int)achievement].m_completionPercentage);
		}
		else {
			Utilities.LogWarning("invalid achievment id reported: " + achievementId);
		}
	}
	protected void updateAchievementSucceeded(string achievementId) 
	{
		SocialProfile.AchievementID_e achievement = SocialProfile.AchievementID_e.A_MIN;
		for (SocialProfile.AchievementID_e i = (SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_1); i < (SocialProfile.AchievementID_e.A_MAX); ++i) {
			if (m_data[(int)i].m_achievementExternalId == achievementId) {
				achievement = i;
				break;
			}
		}
		if (achievement != SocialProfile.AchievementID_e.A_MIN) {
			m_data[(int)achievement].m_completionAuthenticated = true;
		}
		else {
			Utilities.LogWarning("invalid achievment id reported: " + achievementId);
		}
	}
	
	
	void AddPending(int internalId,float progress) 
	{
		if (m_pendingAchievements.ContainsKey(internalId)) {
			// Keeps the larger value, so a later, lower report cannot reduce what will be resent.
			m_pendingAchievements[internalId] = System.Math.Max(progress,m_pendingAchievements[internalId]);
		}
		else {
			m_pendingAchievements.Add(internalId,progress);
		}
	}
	
	bool processorRunning = false;
	
	void StartProcessPending() 
	{
		// The flag keeps repeated successful authentications from starting a second coroutine.
		if (!processorRunning) {
			Debug.Log("StartProcessPending()");
			processorRunning = true;
			StartCoroutine(ProcessPending());	
		}
		else {
			Debug.Log("StartProcessPending: process was already running");
		}
	}
	
	IEnumerator ProcessPending() 
	{
		while (processorRunning) {
			if (m_authenticationStage == AuthenticationStage_e.AS_SUCCESS && m_pendingAchievements.Count > 0) {
				// Works on a snapshot and empties the queue first, so resends that fail again can
				// be re-added without changing the collection being enumerated.
				Dictionary<int, float> toProcess = new Dictionary<int, float>(m_pendingAchievements);
				m_pendingAchievements.Clear();
				foreach (int id in toProcess.Keys) {
					EarnedAchievementProgress(id, toProcess[id]);
				}
			}
			yield return new WaitForSeconds(m_pendingUpdateDelay);
		}
	}	
	
	protected void Log(string s) 
	{
		if (m_bAchievementDebuggingEnabled) {
			Debug.Log ("Achievement Debugging: " + s);
		}
	}
	
	protected bool m_bAchievementDebuggingEnabled = true;
}
