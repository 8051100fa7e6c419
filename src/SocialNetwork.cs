/*
 * Posts text and screenshots to Twitter or Facebook through Prime31 plugins and records posts with
 * Analytics. Awake sets up the singleton, hooks both networks' login and permission events into
 * small permission holders, and starts a coroutine. Post and PostScreenshot first call
 * AuthenticateIfRequired and send only when the network's permission flag allows. Requests not
 * tracked as sent go onto a pending list when that network allows retry, and the coroutine replays
 * the list once a second. Twitter posts are tracked at once, and Facebook posts are tracked in
 * completion handlers from the returned post id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Prime31;

public class SocialNetwork : MonoBehaviour
{
	// Fixed constants for social logging
	private const string 	HASH_TAG = "#NCVsSD";
	private const string 	AT_USER = "";
	//need to be careful here- only allowed alphanumerics.
	private const string 	SCREENSHOT_FILENAME = "someScreenshot.png";
	
	/// <summary>
	/// One queued post: the network, whether it is text or a screenshot, and the text or caption to
	/// resend.
	/// </summary>
	private class SocialInteraction
	{
		public Analytics.SocialNetwork_e	m_network;
		public Analytics.SocialActions_e	m_action;
		public string						m_strData;
	};
	
	//Fields- permissions and connections to various networks
	private FBPermissions					m_fbPermissions;
	private TwitterPermissions				m_twitterPermissions;
	private bool 							m_bTriedAskingThisSession;
	//Pending social actions not successful
	private List<SocialInteraction>			m_pendingSocialActions;
	/// <summary>
	/// Seconds between passes of ProcessPending over the pending list.
	/// </summary>
	private const float						PENDING_UPDATE_DELAY = 1f;
	
	
	
	//singleton pattern here
	private static SocialNetwork s_instance = null;
	/// <summary>
	/// Returns the component set in Awake, or null before Awake runs; the permission holders call
	/// back through it.
	/// </summary>
	public static SocialNetwork 	S_Instance()
	{
		return s_instance;
	}
	
	void Awake()
	{
		// Set first, because the permission refresh callbacks reach this object through
		// S_Instance.
		s_instance = this;
		Utilities.Log("Setting up permissions");
		m_fbPermissions = new FBPermissions();
		m_twitterPermissions = new TwitterPermissions();
		
		m_bTriedAskingThisSession = false;
		Utilities.Log("Starting facebook init");
		FacebookAndroid.init();
		// Session opening and reauthorization success both re-read permissions; the failure
		// handlers also turn off Facebook retry before re-reading.
		FacebookManager.sessionOpenedEvent 				+= m_fbPermissions.RefreshFBPermissions;
		FacebookManager.reauthorizationSucceededEvent 	+= m_fbPermissions.RefreshFBPermissions;
		FacebookManager.reauthorizationFailedEvent 		+= m_fbPermissions.ReAuthFailed;
		FacebookManager.loginFailedEvent 				+= m_fbPermissions.LoginFailed;
		
		Utilities.Log("Facebook initalised, starting twitter init");
		TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
		// A Twitter login success re-reads the login state; a failure also turns off Twitter
		// retries.
		TwitterAndroidManager.loginDidSucceedEvent += m_twitterPermissions.RefreshTwitterPermissions;
		TwitterAndroidManager.loginDidFailEvent += m_twitterPermissions.LoginFailed;
		Utilities.Log("Twitter intialised");
		
		//pending social actions
		m_pendingSocialActions = new List<SocialInteraction>();
		//start process coroutine
		StartCoroutine(ProcessPending());

		Utilities.Log("Social network constructor complete");
	}
	
	//Handle the completion event with the image for facebook posting
	void CompletionHandlerImage( string error, object result )
	{
		// On success, result is expected to be the new post's id string, and its link is tracked
		// as a picture post.
		if (error != null)
		{
			Utilities.LogError(error);
		}
		else
		{
			Prime31.Utils.logObject( result );
			//id is returned- build the fb link
			string id = result as string;
			string fbLink = GetFBLinkFromID(id);
			Analytics.S_Instance().TrackSocialInteraction(
				Analytics.SocialNetwork_e.Facebook, 
				Analytics.SocialActions_e.PostPicture,
				fbLink);
		}
	}
	
	//Handle the completion event with the picture, with text for facebook posting
	void CompletionHandlerText( string error, object result )
	{
		if (error != null)
		{
			Utilities.LogError(error);
		}
		else
		{
	        // Only a Hashtable that carries an id is tracked; any other result is ignored without
	        // logging.
	        if( result is Hashtable )
			{
				Hashtable hash = result as Hashtable;
				if (hash.ContainsKey("id") )
				{
					string fbLink = GetFBLinkFromID(hash["id"] as string);
					Analytics.S_Instance().TrackSocialInteraction(
						Analytics.SocialNetwork_e.Facebook, 
						Analytics.SocialActions_e.PostText,
						fbLink);
				}
			}
		}
	}
	
	private string GetFBLinkFromID(string id)
	{
		string[] comp = id.Split('_');
		if (comp != null && comp.Length == 2)
		{
			string n1 = comp[0];
			string n2 = comp[1];
			return "www.facebook.com/" + n1 + "/posts/" + n2;
		}
		else
		{
			return id;
		}
	}
	
	//Post a message and log
	//bDirectPost- directly using the sdk (very reliable) 
	//			- or call the app to post for us (more easily faked)
	public void Post(string text, Analytics.SocialNetwork_e network, bool bDirectPost)
	{
		Utilities.Log("Social Network post called with: "+ text + ": on network : "+network);
		
		// With SN_AnyAvailable, a logged-in Twitter wins over Facebook publish permission; if
		// neither holds, the call returns without posting or queueing.
		if (network == Analytics.SocialNetwork_e.SN_AnyAvailable)
		{
			//if twitter is available, post on twitter
			if (m_twitterPermissions.m_bLoggedIn) 
			{
				network = Analytics.SocialNetwork_e.Twitter;
			}
			else if (m_fbPermissions.m_hasPublishPermission)
			{
				network = Analytics.SocialNetwork_e.Facebook;
			}
			
			if (network == Analytics.SocialNetwork_e.SN_AnyAvailable)
			{
				//nothing available- abort
				return;
			}
		}
			
		bool bSent = false;
		// Starts a login or permission request where needed; the branches below read the
		// permission flags as they stand, and a network whose flag is still off leaves bSent
		// false.
		AuthenticateIfRequired(network, false);
		if (network == Analytics.SocialNetwork_e.Facebook) 
		{
			if (m_fbPermissions.m_hasPublishPermission) 
			{
				if (bDirectPost)
				{
					// A direct post sends its result to CompletionHandlerText, which does the
					// Analytics tracking.
					Facebook.instance.postMessage(text,CompletionHandlerText);
				}
				else
				{
					// Otherwise the stream.publish dialog is shown with the text; no completion
					// handler is attached, so no tracking follows.
					Dictionary<string, string> dict = new Dictionary<string, string> ();
					dict.Add ("message", text);
					FacebookAndroid.showDialog ("stream.publish", dict);
				}
				
				bSent = true;
			}
		} 
		else if (network == Analytics.SocialNetwork_e.Twitter) 
		{
			if (m_twitterPermissions.m_bLoggedIn) 
			{
				TwitterAndroid.postUpdate (string.Empty + text + HASH_TAG);
				bSent = true;
			}
		}
		
		//if we actually managed to send the message, track this interaction
		if (bSent && network == Analytics.SocialNetwork_e.Twitter)
		{
			Analytics.S_Instance().TrackSocialInteraction(
				network, 
				Analytics.SocialActions_e.PostText,
				text);
		}
		//otherwise, if network failed, add to pending list to try later
		else if (RetryAllowed(network))
		{
			SocialInteraction si = new SocialInteraction();
			si.m_action = Analytics.SocialActions_e.PostText;
			si.m_network = network;
			si.m_strData = text;
			m_pendingSocialActions.Add(si);
		}
	}
	
	//Post a screenshot and log
	public void PostScreenshot(string message, Analytics.SocialNetwork_e network)
	{
		bool bSent = false;
		AuthenticateIfRequired(network, false);
		// The capture is requested under a bare filename and the file is then looked up in
		// persistentDataPath; when no file is found there, nothing is sent and the request takes
		// the retry branch.
		Application.CaptureScreenshot(SCREENSHOT_FILENAME);
		string path = Application.persistentDataPath + "/"+SCREENSHOT_FILENAME;
		
		if (File.Exists (path)) 
		{
			if (network == Analytics.SocialNetwork_e.Facebook) 
			{
				if (m_fbPermissions.m_hasPublishPermission) 
				{
					byte[] imageData = File.ReadAllBytes (path);
					Facebook.instance.postImage (imageData, message, CompletionHandlerImage);
					bSent = true;
				}
			} 
			else if (network == Analytics.SocialNetwork_e.Twitter) 
			{
				if (m_twitterPermissions.m_bLoggedIn) 
				{
					byte[] imageData = File.ReadAllBytes (path);
					TwitterAndroid.postUpdateWithImage (string.Empty + message + HASH_TAG, imageData);
					bSent = true;
				}
			}
		}
		
		// As in Post, only Twitter is tracked here; a Facebook image post is tracked in
		// CompletionHandlerImage.
		if (bSent && network == Analytics.SocialNetwork_e.Twitter)
		{
			Analytics.S_Instance().TrackSocialInteraction(
				network, 
				Analytics.SocialActions_e.PostPicture,
				message);
		}
		else if (RetryAllowed(network))
		{
			SocialInteraction si = new SocialInteraction();
			si.m_action = Analytics.SocialActions_e.PostPicture;
			si.m_network = network;
			si.m_strData = message;
			m_pendingSocialActions.Add(si);
		}
	}
	
	/// <summary>
	/// Reads the per-network retry flag; login or reauthorization failure clears it, which stops
	/// both new queueing and replay in ProcessPending.
	/// </summary>
	private bool RetryAllowed(Analytics.SocialNetwork_e network)
	{
		if (network == Analytics.SocialNetwork_e.Facebook)
		{
			return m_fbPermissions.m_retryAllowed;
		}
		else if (network == Analytics.SocialNetwork_e.Twitter)
		{
			return m_twitterPermissions.m_retryAllowed;
		}
		
		return false;
	}
	
	//auto handle readdition of publish stream
	public void OnFBPermissionRefresh()
	{
		if (m_fbPermissions.m_hasReadPermission && !m_fbPermissions.m_hasPublishPermission) {
			S_Instance().AuthenticateIfRequired (Analytics.SocialNetwork_e.Facebook, false);
		}
	}
	
	//Authenticate to the social network
	//Always attempts authentication but previous login failure may mean no authentication obtained
	//Optionally force relogin
	public void AuthenticateIfRequired (Analytics.SocialNetwork_e network, bool bForceRelogin)
	{
		Utilities.Log ("Attempting authentication to " + network + "stage 0");
		//user has not been asked if they will login before
		if (network == Analytics.SocialNetwork_e.Facebook) {
			Utilities.Log("Attempting authentication to " + network + "stage 1");
			//user hasnt connected through fb before, try again
			if (m_fbPermissions.m_receivedRefresh)
			{
				Utilities.Log ("Attempting authentication to " + network + "stage 2");
				m_fbPermissions.m_receivedRefresh = false;
				if (FacebookAndroid.isSessionValid ()) {
					Utilities.Log ("Attempting authentication to " + network + "stage 3");
					// Order of requests: read permission (email) first, then publish_actions and
					// publish_stream; only when both are held does bForceRelogin log out.
					if (!m_fbPermissions.m_hasReadPermission) {
						Utilities.Log ("Attempting authentication to " + network + "stage 4");
						string[] permissions = new[]{
							"email"
					};
						FacebookAndroid.loginWithReadPermissions (permissions);
					} else if (!m_fbPermissions.m_hasPublishPermission) {
						Utilities.Log ("Attempting authentication to " + network + "stage 5");
						string[] permissions = new[] { "publish_actions", "publish_stream" };
						if (FacebookAndroid.isSessionValid ()) {
							FacebookAndroid.reauthorizeWithPublishPermissions (permissions, FacebookSessionDefaultAudience.Friends);
						}
					}
					//they dont match, try to fix
					else if (bForceRelogin) {
						// The refresh sets m_receivedRefresh again so the recursive call gets past
						// the gate, and passing false stops any further recursion.
						FacebookAndroid.logout ();

						m_fbPermissions.RefreshFBPermissions();
						AuthenticateIfRequired (Analytics.SocialNetwork_e.Facebook, false);
					}
				}
				//session is invalid and permissions dont allow retry- reconnect
				else if (Application.internetReachability != NetworkReachability.NotReachable) {
					FacebookAndroid.login ();
				}
			}
		} else if (network == Analytics.SocialNetwork_e.Twitter) {
			Utilities.Log("Attempting authentication to " + network + "stage 1");
			// Twitter has no permission levels: when not logged in, the login dialog is shown once
			// per refresh, and a forced relogin logs out and retries as for Facebook.
			if (!m_twitterPermissions.m_bLoggedIn) 
			{
				Utilities.Log("Attempting authentication to " + network + "stage 2");
				if (m_twitterPermissions.m_receivedRefresh) 
				{
					Utilities.Log("Attempting authentication to " + network + "stage 3");
					m_twitterPermissions.m_receivedRefresh = false;
					TwitterAndroid.showLoginDialog ();
				}
			}
			//force relogin
			else if (bForceRelogin)
			{
				TwitterAndroid.logout ();
				
				m_twitterPermissions.RefreshTwitterPermissions();
				AuthenticateIfRequired (Analytics.SocialNetwork_e.Twitter, false);
			}
		}
	}
	
	//permissions
	private class FBPermissions
	{
		public bool m_hasPublishPermission;
		public bool m_hasPublishActions;
		public bool m_hasReadPermission;
		public bool	m_retryAllowed;
		public bool m_receivedRefresh;
		
		public FBPermissions()
		{
			// Starts true so that the first AuthenticateIfRequired call gets through; the other
			// flags start false.
			m_receivedRefresh = true;
		}
		
		public void LoginFailed(string error)
		{
			Utilities.Log("FB log-in failed: "+error);
			m_retryAllowed = false;
			RefreshFBPermissions();
		}
		
		public void ReAuthFailed(string error)
		{
			Utilities.Log("FB ReAuth failed: "+error);
			m_retryAllowed = false;
			RefreshFBPermissions();
		}
		
		
		public void RefreshFBPermissions(string str)
		{
			RefreshFBPermissions();
		}
		
		public void RefreshFBPermissions()
		{
			m_receivedRefresh = true;
			// Read permission here only means the session is valid; publish permission depends on
			// whether publish_stream is in the session's list.
			m_hasReadPermission = (false);
			
			if (FacebookAndroid.isSessionValid()) 
			{
				m_hasPublishPermission = FacebookAndroid.getSessionPermissions ().Contains ("publish_stream");
				m_hasPublishActions = FacebookAndroid.getSessionPermissions ().Contains ("publish_actions");
				m_hasReadPermission = (true);
			}
			
			// Lets the component ask for publish permission if it is still missing; this goes
			// through s_instance, so it needs Awake to have run.
			SocialNetwork.S_Instance().OnFBPermissionRefresh();
		}
	}
	
	private class TwitterPermissions
	{
		public bool m_bLoggedIn;
		public bool	m_retryAllowed;
		public bool m_receivedRefresh;
		
		public TwitterPermissions()
		{
			// Unlike Facebook, Twitter retry starts out allowed.
			m_retryAllowed = true;
			m_bLoggedIn = false;
			m_receivedRefresh = true;
		}
		
		public void LoginFailed(string error)
		{
			Utilities.Log("Twitter Login failed: "+error);
			m_retryAllowed = false;
			RefreshTwitterPermissions(error);
		}
		
		public void PostSucceeded()
		{
			Utilities.Log("Successfully posted to Twitter");
		}
		
		public void PostFailed(string error)
		{
			Utilities.Log("Twitter post failed: "+error);
		}
		
		public void RefreshTwitterPermissions(string error)
		{
			RefreshTwitterPermissions();
		}
		
		public void RefreshTwitterPermissions()
		{
			m_receivedRefresh = true;
			m_bLoggedIn = TwitterAndroid.isLoggedIn();
		}
	}
	
	/// <summary>
	/// Runs for the component's lifetime, replaying queued posts once every PENDING_UPDATE_DELAY.
	/// </summary>
	private IEnumerator ProcessPending()
	{
		while (true)
		{
			//check for pending actions
			if (m_pendingSocialActions.Count > 0)
			{
				// Copy, then clear: Post and PostScreenshot may add to m_pendingSocialActions
				// during the loop, and changing a list inside foreach throws; a replay that fails
				// again is queued for the next pass.
				List<SocialInteraction> toProcess = new List<SocialInteraction>(m_pendingSocialActions);
				m_pendingSocialActions.Clear();
				
				foreach (SocialInteraction si in toProcess)
				{
					// Checked again because the flag may have been cleared since the item was
					// queued.
					if (RetryAllowed(si.m_network))
					{
						switch(si.m_action)
						{
						case Analytics.SocialActions_e.PostText:
							// Text is always replayed as a direct SDK post, whatever bDirectPost
							// was originally.
							Post(si.m_strData, si.m_network, true);
							break;
						case Analytics.SocialActions_e.PostPicture:
							PostScreenshot(si.m_strData, si.m_network);
							break;
						}
					}
				}
			}
			yield return new WaitForSeconds(PENDING_UPDATE_DELAY);
		}
	}
}
