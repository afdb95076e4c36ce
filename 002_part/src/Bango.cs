using UnityEngine;

#region Android

/// <summary>
/// Class to interface with Bango plugin for Android.
/// This singleton wrapper tells the Android plugin to:
/// 1. Initialize it's Bango session.
/// 2. Start it's metrics for the session.
/// 3. Capture a track event that was sent from the Android app.
/// </summary>
public class Bango
{
	
	
	#region Default Events
	/// <summary>
	/// These names are what the metrics side records for the onPageView and onSearch overloads, so
	/// changing them changes the reported event name.
	/// </summary>
	static string EVENT_PAGEVIEW = "BGO_APP_PAGEVIEW";
	static string EVENT_SEARCH = "BGO_APP_SEARCH";
	#endregion
	
	#region Private Members
	/// <summary>
	/// AndroidJavaClass of BangoAgent, holds reference to all native Android method calls from Unity.
	/// </summary>
	private static AndroidJavaClass _pluginClass = new AndroidJavaClass("com.bango.android.BangoAgent");
	#endregion
	
	
	#region Public Methods
	/// <summary>
	/// Tell the Android plugin to beginning it's tracking session process.  We give the plugin a key that identifies this app in their metric system.
	/// </summary>
	public static void onStartSession(string applicationKey)
	{
		// Session start needs an Android context, which is the current Unity activity read from
		// UnityPlayer's static currentActivity field. The using blocks release both JNI references
		// after the call.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				_pluginClass.CallStatic("onStartSession", jo, applicationKey);
			}
		}
	}
	
	/// <summary>
	/// Tell the Android session to end.
	/// </summary>
	public static void onEndSession()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
	    {
		    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		    {
				// Session end is reported through the plugin's onDestroy method and also passes
				// the current activity.
				_pluginClass.CallStatic("onDestroy", jo);
			}
	    }
	}
	
	/// <summary>
	/// Tell the Android plugin that the app went idle.
	/// </summary>
	public static void onIdle()
	{
		// Unlike session start and end, idle and resume pass no activity.
		_pluginClass.CallStatic("onIdle");
	}
	
	
	/// <summary>
	/// Tell the Android plugin that the app resumed.
	/// </summary>
	public static void onResume()
	{
		_pluginClass.CallStatic("onResume");
	}
	
	/// <summary>
	/// Tell the plugin To track event.
	/// </summary>
	public static void onEvent(string eventName)
	{
		_pluginClass.CallStatic("onEvent", eventName);
	}
	
	/// <summary>
	/// Tell the plugin To track event.
	/// </summary>
	public static void onEvent(string eventName, string eventValue)
	{
		// The plugin's onEvent overloads are picked by argument count, and each argument is sent
		// as a Java string.
		_pluginClass.CallStatic("onEvent", eventName, eventValue);  
	}
	
	/// <summary>
	/// Tell the plugin To track event.
	/// </summary>
	public static void onEvent(string eventName, string eventValue, string eventDetail)
	{
		_pluginClass.CallStatic("onEvent", eventName, eventValue, eventDetail); 
	}
	
	
	/// <summary>
	/// Tell the plugin To track SEARCH.
	/// </summary>
	public static void onSearch()
	{
		onEvent(EVENT_SEARCH);
	}
	
	/// <summary>
	/// Tell the plugin To track SEARCH with value
	/// </summary>
	public static void onSearch(string eventValue)
	{
		onEvent(EVENT_SEARCH,eventValue);
	}
	
	/// <summary>
	/// Tell the plugin To track SEARCH with value and detail
	/// </summary>
	public static void onSearch(string eventValue, string eventDetail)
	{
		onEvent(EVENT_SEARCH,eventValue, eventDetail);
	}
	
	/// <summary>
	/// Tell the plugin To track PAGEVIEW.
	/// </summary>
	public static void onPageView()
	{
		onEvent(EVENT_PAGEVIEW);
	}
	
	/// <summary>
	/// Tell the plugin To track PAGEVIEW with value.
	/// </summary>
	public static void onPageView(string eventValue)
	{
		onEvent(EVENT_PAGEVIEW, eventValue);
	}
	
	/// <summary>
	/// Tell the plugin To track PAGEVIEW with value and detail.
	/// </summary>
	public static void onPageView(string eventValue, string eventDetail)
	{
		onEvent(EVENT_PAGEVIEW, eventValue, eventDetail);
	}
	#endregion
	
}
#endregion
