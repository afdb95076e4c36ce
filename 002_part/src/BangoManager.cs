using UnityEngine;

/// <summary>
/// Start opens the session and records its start, pausing and resuming record idle start and end,
/// and quitting records session end.
/// </summary>
public class BangoManager : MonoBehaviour 
{
	#region Members
	private static BangoManager m_Instance;
	
	private		  string m_AppKey = "YOUR_BANGO_APP_KEY";
	
	private	  string START_APP = "BGO_APP_SESSION_START";
	private	  string APP_IDLE_START = "BGO_APP_IDLE_START";
	private	  string APP_IDLE_END = "BGO_APP_IDLE_END";
	private	  string END_APP = "BGO_APP_SESSION_END";
	#endregion
	
	#region Singleton
	/// <summary>
	/// Reuses a manager already in the scene, otherwise creates one that survives scene loads.
	/// Later reads return the cached instance until that object is destroyed.
	/// </summary>
	public static BangoManager Instance 
	{
	    get 
		{
	      if (m_Instance == null) 
		  {
	        m_Instance = FindObjectOfType(typeof (BangoManager)) as BangoManager;
	        if (m_Instance == null) 
			{
	          GameObject bango = new GameObject("_BangoManager");
	          DontDestroyOnLoad(bango);
	          m_Instance = bango.AddComponent<BangoManager>();
	        }
	      }

	      return m_Instance;
    	}
	}
	#endregion
	
	#region Unity Methods
	public void Start()
	{
		// Init opens the native session first, so the start event sent by StartSession falls
		// inside it.
		Init();
		StartSession();
	}

	public void OnApplicationPause(bool pause)
	{
		// Unity passes true on going to the background and false on return, and each maps to the
		// matching idle event.
		if (pause)
		{
			AppIdleStart();
		}
		else
		{
			AppIdleEnd();
		}
	}

	void OnApplicationQuit()
	{
		EndSession();
	}
	#endregion
	
	/// <summary>
	/// Init the Bango Metrix.  Must be called before any other tracking events 
	/// </summary>
	public void Init()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (iPhoneSettings.generation >= iPhoneGeneration.iPad1Gen)
			{
				m_AppKey = "YOUR_BANGO_IPAD_APP_KEY";
			}
			else if (iPhoneSettings.generation >= iPhoneGeneration.iPhone)
			{
				m_AppKey = "YOUR_BANGO_IPHONE_APP_KEY";
			}				
		}
		Bango.onStartSession(m_AppKey);
	}
	
	/// <summary>
	/// Send a event. Sends a track message with event (eventName)
	/// </summary>
	public void SendEvent(string p_eventName)
	{
		Bango.onEvent(p_eventName);
	}

	/// <summary>
	/// Send a event. Sends a track message with event value (eventValue) and event detail (eventDetail).
	/// Event name (#track_name) will be samed as eventValue.
	/// </summary>
	public void SendEvent(string p_eventValue, string p_eventDetail)
	{
		Bango.onEvent(p_eventValue, p_eventDetail);
	}

	/// <summary>
	/// Send a event.  Sends a track message with event name (eventName), event value (eventValue) and event detail (eventDetail).
	/// </summary>
	public void SendEvent(string p_eventName, string p_eventValue, string p_eventDetail)
	{
		Bango.onEvent(p_eventName, p_eventValue, p_eventDetail);
	}
	
	public void SendClickEvent(string p_eventValue, string p_eventDetail)
	{
		// Click events always use the fixed name "Click" and take the caller's value and detail.
		Bango.onEvent("Click", p_eventValue, p_eventDetail);
	}
	
	public void onPageView()
	{
		Bango.onPageView();
	}
	
	public void onPageView(string eventValue)
	{
		Bango.onPageView(eventValue);
	}
	
	public void onPageView(string eventValue, string eventDetail)
	{
		Bango.onPageView(eventValue, eventDetail);
		Debug.Log("BANGO PAGEVIEW: "+ eventValue +", "+eventDetail);
	}

	/// <summary>
	/// Track the start of this app.
	/// </summary>
	public void StartSession()
	{
		Bango.onEvent(START_APP);
	}

	/// <summary>
	/// Track the end of this app.
	/// </summary>
	public void EndSession()
	{
		Bango.onEvent(END_APP);
	}

	/// <summary>
	/// Track the start of an idle time.
	/// </summary>
	public void AppIdleStart()
	{
		Bango.onEvent(APP_IDLE_START);
	}

	/// <summary>
	/// Track the end of an idle time.
	/// </summary>
	public void AppIdleEnd()
	{
		Bango.onEvent(APP_IDLE_END);
	}
}
