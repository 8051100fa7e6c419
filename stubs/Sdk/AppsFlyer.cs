// Stand-in for the AppsFlyer SDK (install and event tracking). Offline: every call is recorded in
// SdkCallLog.calls and sent nowhere. Only the members the game calls (Analytics.cs) are here.

/// <summary>
/// Records the tracking calls of Analytics; nothing leaves the machine.
/// </summary>
public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		SdkCallLog.Record("AppsFlyer", "setAppsFlyerKey", "recorded", key);
	}

	public static void trackAppLaunch()
	{
		SdkCallLog.Record("AppsFlyer", "trackAppLaunch", "recorded");
	}

	public static void trackEvent(string eventName, string eventValue)
	{
		SdkCallLog.Record("AppsFlyer", "trackEvent", "recorded", eventName, eventValue);
	}
}
