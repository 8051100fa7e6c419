/*
 * Sends gameplay, timing, social, screen-view and purchase reports to two services at once: the
 * Google Analytics Android tracker, reached through Unity's Java bridge, and AppsFlyer. A single
 * static instance is built the first time the class is used. Its constructor connects the Java
 * objects and reports the app launch, and every Track method relies on the tracker obtained there.
 * Each public method first writes a readable line to the game log when logging is on, then
 * forwards the same data to each service in that service's own format.
 */
using UnityEngine;

public class Analytics{

    /// <summary>
    /// Java GoogleAnalytics singleton, obtained with the current Unity activity; it stays null if
    /// the activity could not be read.
    /// </summary>
    private AndroidJavaObject m_gaInstance;
    /// <summary>
    /// Tracker used by StartNewSession and every Track method; it is set only when m_gaInstance was
    /// obtained.
    /// </summary>
    private AndroidJavaObject m_tracker;
    /// <summary>
    /// Service manager, used only to set how often queued hits are dispatched.
    /// </summary>
    private AndroidJavaObject m_gaSMInstance;
	
	/// <summary>
	/// Categories are sent as their ToString() names, so renaming a member changes the category
	/// that gets reported.
	/// </summary>
	public enum TrackingEventCategories_e {
		TEC_GLOBAL,
		TEC_MENU,
		TEC_GAMEPLAY_BATTLE,
		TEC_GAMEPLAY_SKIRMISH,
		TEC_GAMEPLAY_OTHER,
		TEC_SKILLTREE,
		TEC_MAX
	};
	
	public enum SocialActions_e {
		PostText,
		PostPicture,
		ShareLink,
		LikePage,
		LikePost,
		SA_MAX
	}
	
	public enum SocialNetwork_e {
		Twitter,
		Facebook,
		SN_AnyAvailable,
		SN_MAX
	}

	/// <summary>
	/// Also passed to setDebug, so this one flag controls both the game-side log lines and the Java
	/// library's debug output.
	/// </summary>
	private bool m_bLoggingEnabled = true;

	public Analytics(){
        JavaConnection();
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.trackAppLaunch();
	}

	/// <summary>
	/// The static initializer runs the constructor once, so the Java connection and the launch
	/// report happen on first access to the class.
	/// </summary>
	static Analytics s_instance = new Analytics();
	static public Analytics S_Instance(){
		return s_instance;
	}

	private void JavaConnection() {
        
        AndroidJavaClass gaClass = new AndroidJavaClass("com.google.analytics.tracking.android.GoogleAnalytics");
        AndroidJavaClass gaSM    = new AndroidJavaClass("com.google.analytics.tracking.android.GAServiceManager");
        AndroidJavaClass up      = new AndroidJavaClass("com.unity3d.player.UnityPlayer");



        // getInstance needs an Android context, so the activity is read from
        // UnityPlayer.currentActivity first.
        if (gaClass != null && up != null)
        {
            AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity != null)
            {
                m_gaInstance = gaClass.CallStatic<AndroidJavaObject>("getInstance", activity);
            }
        }

        if (gaSM != null)
        {
            m_gaSMInstance = gaSM.CallStatic<AndroidJavaObject>("getInstance");
        }

        if (m_gaInstance != null)
        {
            m_gaInstance.Call("setDebug", m_bLoggingEnabled);
            m_tracker = m_gaInstance.Call<AndroidJavaObject>("getTracker", "UA-XXXXXXXX-X");
        }

        if (m_gaSMInstance != null)
        {
            // Asks the service manager to dispatch queued hits every second; the period is given
            // in seconds.
            m_gaSMInstance.Call("setDispatchPeriod", 1);
        }
	}

	private void log(string s){
		if (m_bLoggingEnabled){
			Utilities.Log(s);
		}
	}

	public void TrackEvent(TrackingEventCategories_e category, string action, string label, int val){

		log ("Tracking Event: " + "Category - " + category.ToString() + " Action - " + action + 
			" Label - " + label + " Val - " + val);

        // sendEvent takes a java.lang.Long object, so the int is widened and boxed as a Java Long
        // rather than passed as a primitive.
        long lVal = val;

        AndroidJavaObject setVal = new AndroidJavaObject("java.lang.Long", lVal);
        m_tracker.Call("sendEvent", category.ToString(), action, label, setVal);

        // TrackEvent(TEC_MENU, "Open", "Shop", 3) reaches AppsFlyer as the event "Event: TEC_MENU"
        // with the value "Open:Shop:3".
        AppsFlyer.trackEvent("Event: " + category.ToString(),action + ":" + label + ":" + val);

    }

	public void TrackTimeInterval(TrackingEventCategories_e category, double timeInterval, string name, string label){

		log ("Tracking TimeInterval: " + "Category - " + category.ToString() + " timeInterval - " + timeInterval.ToString() + 
			" Name - " + name + " Label - " + label);

        // timeInterval is taken as seconds and sent as whole milliseconds: 1.25 becomes 1250, and
        // any fraction of a millisecond is dropped by the cast.
        m_tracker.Call("sendTiming", category.ToString(), (long)(timeInterval * 1000), name, label);

        AppsFlyer.trackEvent("TimeInterval: " + category.ToString(), name + ":" + label + ":" + timeInterval.ToString());

	}

	public void StartNewSession(){
		log ("Starting new session");
        // Marks the next hit sent by the tracker as the start of a new session.
        m_tracker.Call("setStartSession", true);
	}

	public void TrackSocialInteraction(SocialNetwork_e network, SocialActions_e action, string target){
		log("Tracking social interaction: " + "Network - " + network.ToString() + " Action - " + action.ToString() + 
			" Target - " + target);

        m_tracker.Call("sendSocial", network.ToString(), action.ToString(), target);

        // Network and action are joined into the event name, for example "Facebook:LikePage", and
        // the target is sent as the value.
        AppsFlyer.trackEvent(network.ToString() + ":" + action.ToString(), target);
	}

	public void TrackScreenView(string viewName){
		log ("Tracking screen view: " + viewName);
        m_tracker.Call("sendView", viewName);

        AppsFlyer.trackEvent("ScreenView", viewName);
	}

	public void TrackPurchase(string sku, float price){
		log ("Tracking purchase: " + sku);


        AppsFlyer.trackEvent("purchase", sku.ToString() + " : " + price.ToString());
	               
        // The builder takes amounts in millionths, so a price of 0.99 becomes 990000; the long
        // cast drops any remaining fraction.
        AndroidJavaObject transaction = new AndroidJavaObject("com/google/analytics/tracking/android/Transaction$Builder", "01", (long)(price * 1000000));
        
        if (transaction != null)
        {
            // Each setter returns a builder, and the result is reassigned so the chain continues
            // on the returned object.
            transaction = transaction.Call<AndroidJavaObject>("setAffiliation", "In-App Store");
            transaction = transaction.Call<AndroidJavaObject>("setTotalTaxInMicros", (long)0);
            transaction = transaction.Call<AndroidJavaObject>("setShippingCostInMicros", (long)0);

            AndroidJavaObject trans = transaction.Call<AndroidJavaObject>("build");
            if (trans != null)
            {
                // One item line, with quantity 1 and the same micros price as the transaction, so
                // the item total equals the transaction total.
                AndroidJavaObject builder = new AndroidJavaObject("com/google/analytics/tracking/android/Transaction$Item$Builder", sku, "Full Game", (long)(price * 1000000), (long)1);
                if (builder != null)
                {
                    AndroidJavaObject transItem = builder.Call<AndroidJavaObject>("build");

                    if (transItem != null)
                    {
                        trans.Call("addItem", transItem);
                    }
                }

                // The transaction is sent even when the item could not be built; in that case it
                // goes out with no item line.
                m_tracker.Call("sendTransaction", trans);
            }
            else
            {
                Utilities.LogError("Error sending transaction report.");
            }
        }
        else
        {
            Utilities.LogError("Error sending transaction report.");
        }

	}
}
