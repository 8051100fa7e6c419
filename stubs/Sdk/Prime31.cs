// Stand-in for the Prime31 social plugins (Facebook for Android and Twitter for Android:
// Facebook, FacebookAndroid, FacebookManager, TwitterAndroid, TwitterAndroidManager, Utils).
// Signed out and offline: no Facebook session is ever valid and its logins raise the failure
// events; the Twitter login dialog has nobody to answer it, so Twitter stays logged out; posts
// fail. Every call is recorded in SdkCallLog.calls. Only the members SocialNetwork.cs calls are here.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		Friends
	}

	/// <summary>
	/// Facebook session events. The stand-in raises only the failure ones.
	/// </summary>
	public static class FacebookManager
	{
#pragma warning disable CS0067
		public static event Action sessionOpenedEvent;
		public static event Action reauthorizationSucceededEvent;
#pragma warning restore CS0067
		public static event Action<string> loginFailedEvent;
		public static event Action<string> reauthorizationFailedEvent;

		internal static void RaiseLoginFailed(string error)
		{
			if (loginFailedEvent != null)
			{
				loginFailedEvent(error);
			}
		}

		internal static void RaiseReauthorizationFailed(string error)
		{
			if (reauthorizationFailedEvent != null)
			{
				reauthorizationFailedEvent(error);
			}
		}
	}

	/// <summary>
	/// Facebook session calls. No session is ever opened.
	/// </summary>
	public static class FacebookAndroid
	{
		public const string OFFLINE = "no Facebook session (offline stand-in)";

		public static void init()
		{
			SdkCallLog.Record("FacebookAndroid", "init", "recorded");
		}

		public static bool isSessionValid()
		{
			return false;
		}

		/// <summary>
		/// No session, so no permissions.
		/// </summary>
		public static List<object> getSessionPermissions()
		{
			return new List<object>();
		}

		public static void login()
		{
			SdkCallLog.Record("FacebookAndroid", "login", "failed: " + OFFLINE);
			FacebookManager.RaiseLoginFailed(OFFLINE);
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			SdkCallLog.Record("FacebookAndroid", "loginWithReadPermissions", "failed: " + OFFLINE, string.Join(",", permissions));
			FacebookManager.RaiseLoginFailed(OFFLINE);
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
		{
			SdkCallLog.Record("FacebookAndroid", "reauthorizeWithPublishPermissions", "failed: " + OFFLINE, string.Join(",", permissions), audience);
			FacebookManager.RaiseReauthorizationFailed(OFFLINE);
		}

		public static void logout()
		{
			SdkCallLog.Record("FacebookAndroid", "logout", "recorded");
		}

		/// <summary>
		/// No dialog can be shown without a session; the call is recorded and nothing is posted.
		/// </summary>
		public static void showDialog(string dialogType, Dictionary<string, string> options)
		{
			List<string> pairs = new List<string>();
			if (options != null)
			{
				foreach (KeyValuePair<string, string> pair in options)
				{
					pairs.Add(pair.Key + "=" + pair.Value);
				}
			}
			SdkCallLog.Record("FacebookAndroid", "showDialog", "failed: " + OFFLINE, dialogType, string.Join(",", pairs));
		}
	}

	/// <summary>
	/// Facebook Graph calls. Each post fails at once through its completion handler.
	/// </summary>
	public class Facebook
	{
		public static Facebook instance = new Facebook();

		public void postMessage(string message, Action<string, object> completionHandler)
		{
			SdkCallLog.Record("Facebook", "postMessage", "failed: " + FacebookAndroid.OFFLINE, message);
			if (completionHandler != null)
			{
				completionHandler(FacebookAndroid.OFFLINE, null);
			}
		}

		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			SdkCallLog.Record("Facebook", "postImage", "failed: " + FacebookAndroid.OFFLINE, image == null ? 0 : image.Length, message);
			if (completionHandler != null)
			{
				completionHandler(FacebookAndroid.OFFLINE, null);
			}
		}
	}

	/// <summary>
	/// Twitter login events. The stand-in never raises them: its login dialog is never answered.
	/// </summary>
	public static class TwitterAndroidManager
	{
#pragma warning disable CS0067
		public static event Action<string> loginDidSucceedEvent;
		public static event Action<string> loginDidFailEvent;
#pragma warning restore CS0067
	}

	/// <summary>
	/// Twitter calls. Nobody is ever logged in, and posts go nowhere.
	/// </summary>
	public static class TwitterAndroid
	{
		public const string OFFLINE = "not logged in to Twitter (offline stand-in)";

		public static void init(string consumerKey, string consumerSecret)
		{
			SdkCallLog.Record("TwitterAndroid", "init", "recorded", consumerKey);
		}

		public static bool isLoggedIn()
		{
			return false;
		}

		/// <summary>
		/// The dialog has nobody to answer it here, so neither login event follows.
		/// </summary>
		public static void showLoginDialog()
		{
			SdkCallLog.Record("TwitterAndroid", "showLoginDialog", "recorded");
		}

		public static void logout()
		{
			SdkCallLog.Record("TwitterAndroid", "logout", "recorded");
		}

		public static void postUpdate(string status)
		{
			SdkCallLog.Record("TwitterAndroid", "postUpdate", "failed: " + OFFLINE, status);
		}

		public static void postUpdateWithImage(string status, byte[] image)
		{
			SdkCallLog.Record("TwitterAndroid", "postUpdateWithImage", "failed: " + OFFLINE, status, image == null ? 0 : image.Length);
		}
	}

	public static class Utils
	{
		/// <summary>
		/// Writes the object to the log, as the plugin's helper does.
		/// </summary>
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(obj == null ? "null" : obj.ToString());
		}
	}
}
