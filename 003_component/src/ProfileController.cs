/*
 * Connects the game to its hosting web page and to the profile service. One page request (login
 * check, authorization check or cookie read) is pending at a time: m_lastJSCall names it and
 * m_jsRequestTime counts down its timeout. Each answer arrives by message at a matching result
 * method, which checks it with IsResult and raises the matching event; a timeout raises the same
 * event with a failure value. Saves post the profile as JSON, with the three credentials as
 * cookies, through SaveProfileRoutine, and the static m_con lets only one save run at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Responsible to handle profile web communication.
/// </summary>
public class ProfileController : OmniverseEntity
{
    /// <summary>
    /// Request names and the replies compared against them; only an exact LOGGED or AUTHORIZED
    /// counts as success, so any other text, LOG_FAILED included, is a failure.
    /// </summary>
    private const string LOGIN_REQUEST = "isLoggedIn";
    private const string LOGGED = "LOGGED";
    private const string LOGIN_FAILED = "LOG_FAILED";
    private const string AUTHORIZATION_REQUEST = "checkAuthorization";
    private const string AUTHORIZED = "AUTHORIZED";
    private const string AUTHORIZATION_FAILED = "AUTHORIZED_FAILED";
    /// <summary>
    /// Cookie request plus the three cookie names; m_cookieName holds one of these while a read is
    /// pending, and ControlJSRequestTimeOut uses it to pick which failure event to raise.
    /// </summary>
    private const string COOKIE_REQUEST = "readCookie";
    private const string TEGID_COOKIE = "TEGid";
    private const string AUTHID_COOKIE = "authid";
    private const string AUTHPASS_COOKIE = "authpass";
    private const string JS_REQUEST_METHOD = "UnityRequest";
    /// <summary>
    /// Seconds a page request may stay unanswered; Update also measures time since the last save
    /// against it.
    /// </summary>
    private const float JS_TIMEOUT_DELAY = 1f;

    /// <summary>
    /// Credentials filled in by the On*Received methods, with an empty reply stored as null;
    /// SaveUserData sends all three back in the Cookie header.
    /// </summary>
    public static string TEGid;
    public static string AUTHid;
    public static string AUTHPass;
    /// <summary>
    /// Set by ProfileLoader after the service answers without a transport error; IsLogged needs it
    /// together with all three credentials.
    /// </summary>
    public static bool ProfileLoaded;

    /// <summary>
    /// Once true it stays true, because IsLogged returns early and nothing here sets it back.
    /// </summary>
    private static bool m_logged;
    /// <summary>
    /// Counts down by Time.deltaTime while a request is pending; at 0 or below the request times
    /// out.
    /// </summary>
    private float m_jsRequestTime;
    private bool m_waitingJSToAnswer;
    /// <summary>
    /// Name of the pending request, or empty when idle; IsResult compares answers against it.
    /// </summary>
    private string m_lastJSCall;
    private string m_cookieName;
    /// <summary>
    /// Time.time of the last SaveUserInformation call that got past the tutorial check; Update
    /// measures elapsed time from it.
    /// </summary>
    private float m_lastSaveTime;
    /// <summary>
    /// Counts saves refused because the user is not logged in or a save is still running; starting
    /// a save resets it.
    /// </summary>
    private int m_failedSaves;

    /// <summary>
    /// Static in-flight save connection; while it is non-null, SaveUserData refuses to start
    /// another save.
    /// </summary>
    private static WWW m_con;
    private static ProfileController m_profileController;

    /// <summary>
    /// When true, DoJSRequest answers its own request at once with fixed values; as a private bool
    /// with no initializer it starts false.
    /// </summary>
    private bool SimulateJSSuccessfulResponse;

    /// <summary>Fired when TEGid is received from JavaScript.</summary>
    public event Action<string> onTEGIdReceived;

    /// <summary>Fired when AuthId is received from JavaScript.</summary>
    public event Action<string> onAuthIdReceived;

    /// <summary>Fired when AuthPass is received from JavaScript.</summary>
    public event Action<string> onAuthPassReceived;

    /// <summary>Fired when login is checked from JavaScript.</summary>
    public event Action<bool> onCheckLogin;

    /// <summary>Fired when authorization is checked from JavaScript.</summary>
    public event Action<bool> onCheckAuthorization;

    /// <summary>
    /// Gets a value indicating whether this <see cref="ProfileController"/> instance was already logged.
    /// </summary>
    public static bool IsLogged
    {
        get 
		{ 
			if(m_logged) return m_logged;
			
			// Logged only when all three credentials are non-empty and the profile has loaded; for
			// example, TEGid and AUTHid set but AUTHPass null gives false.
			m_logged = !string.IsNullOrEmpty(TEGid) && !string.IsNullOrEmpty(AUTHid) && !string.IsNullOrEmpty(AUTHPass) && ProfileLoaded; 
			if(!m_logged) {
				// A failed check starts a load attempt, so just reading this property can begin
				// the login chain; LoadProfile ignores repeats while it is loading or within 5
				// seconds of its last start.
				ProfileLoader.Instance.LoadProfile();
			}
			
			return m_logged;
		}
    }
	
	public static ProfileController Instance
	{
		get{
			// Created on first access, with its own GameObject; once that component is destroyed,
			// Unity's null comparison is true and a new one is created.
			if(m_profileController == null)
	        {
            	GameObject profiler = new GameObject("ProfileController");
	            m_profileController = profiler.AddComponent<ProfileController>();
	        }
	        return m_profileController;
		}
	}
	
	void Start()
	{
		// m_con is static and outlives any one component, so a leftover save connection is
		// disposed here.
		if(m_con != null)
        {
            m_con.Dispose();
            m_con = null;
        }
	}

    public void Initialize()
    {
    }

	void Update ()
	{
		// Timeout counting runs every frame, before the save-interval check.
		ControlJSRequestTimeOut();
		
		float elapsed = (Time.time - m_lastSaveTime);
		
		if (elapsed < JS_TIMEOUT_DELAY)
		{
			return;
		}
	}
	
	/// <summary>
    /// Saves the user information.
    /// </summary>
    /// <param name="p_forced">if set to <c>true</c> [p_forced].</param>
    public void SaveUserInformation (bool p_forced)
    {
		// Nothing is saved until the profile records that the tutorial was played.
		if( !application.Controller.Profile.Data.PlayedTutorial )
		{
			return;
		}
		
		// p_forced only adds a log line; the save proceeds the same way either way.
		if( p_forced )
			DebugLog("[HARD SAVE]");

		// Recorded before the login and connection checks, so a save that is refused later still
		// resets Update's interval.
		m_lastSaveTime = Time.time;
        string profileData = JsonMapper.ToJson(application.Controller.Profile.Data);
        // After more than 10 refusals in a row the static connection is dropped; for example,
        // after 11 refusals this call disposes m_con and resets the count, so SaveUserData is not
        // blocked by it.
        if (m_failedSaves > 10)
        {
            if (m_con != null)
            {
                m_con.Dispose();
                m_con = null;
            }
            m_failedSaves = 0;
        }

        DebugLog("Requesting SaveUserInformation: " + profileData);

        if (!string.IsNullOrEmpty(profileData))
        {
            //Saves the profile.
            SaveUserData(profileData);
        }
        else
        {
            DebugLog("SaveUserInformation> profileData is null or empty.");
        }
    }
	
	/// <summary>Saves data on server.</summary>
    /// <param name="p_data">Data to save defined by a JSON formatted string.</param>
    protected void SaveUserData(string p_data)
    {
        // Not logged: count a refusal and request a profile load so a later save can succeed; if
        // IsLogged already started a load, LoadProfile's guard ignores this one.
        if (!IsLogged)
        {
            m_failedSaves++;

            ProfileLoader.Instance.LoadProfile();
            Debug.LogWarning("Not logged... Not saving.");
            return;
        }

        // Only one save at a time; SaveProfileRoutine sets m_con when it starts and clears it when
        // it ends.
        if (m_con != null)
        {
            m_failedSaves++;
            Debug.LogWarning("Connection not done yet...");
            return;
        }

        // The current profile version goes in the query string, and each successful save replaces
        // it with the version the server returns.
        string url = Singleton<GameConfiguration>.Instance.ServiceUrl + "?version=" + ProfileLoader.ProfileVersion;
        m_failedSaves = 0;

        // ASCIIEncoding replaces any non-ASCII character in the JSON with '?'.
        ASCIIEncoding encoding = new ASCIIEncoding();
        byte[] postData = encoding.GetBytes(p_data);

        Hashtable header = new Hashtable();
        header.Add("Content-Type", "application/json");
        header.Add("Cookie", "TEGid=" + TEGid + "; authid=" + AUTHid + "; authpass=" + AUTHPass);
        
        StartCoroutine(SaveProfileRoutine(url, postData, header));
    }

    private IEnumerator SaveProfileRoutine(string p_url, byte[] p_postData, Hashtable p_headers)
    {
        // Assigned at the start of the routine, so SaveUserData sees a save in progress for the
        // whole transfer.
        m_con = new WWW(p_url, p_postData, p_headers);
		
        yield return m_con;

        // m_con is static, so it may have been disposed and cleared during the wait, either by
        // SaveUserInformation after more than 10 refusals or by a new instance's Start.
        if (m_con != null)
        {
            if (string.IsNullOrEmpty(m_con.error))
            {
                string response = m_con.text;
				
				JsonData data = JsonMapper.ToObject(response);
				
				try
				{
					if(data != null && data["version"] != null) 						
	                {
						DebugLog("SaveProfileRoutine Response: " + response);
	                    // The cast needs an integer JSON value; any other value throws, and the
	                    // catch below logs it.
	                    ProfileLoader.ProfileVersion = (int)data["version"];
	                }
	                else Debug.LogError("Failed to parse received data on profile save. Current version: " + ProfileLoader.ProfileVersion + ". Received data:\n" + response);
				}
				catch(Exception ex) 
				{
					Debug.LogError("Failed to parse received data on profile save. Current version: " + ProfileLoader.ProfileVersion + ". Received data:\n" + response + "\nException: " + ex.Message + "\nStack trace:\n" + ex.StackTrace);
				}
            }
            else
            {
                Debug.LogError("Failed to save user's profile:\n" + m_con.error);
            }
        }
        else
        {
            Debug.LogError("Failed to establish connection:\n" + m_con);
        }

        // Disposed and cleared whatever the outcome, which lets SaveUserData start the next save.
        if (m_con != null)
        {
            m_con.Dispose();
            m_con = null;
        }
		
		DebugLog("SaveProfileRoutine Finished. Connection: " + m_con);
    }
	
	#region Javascipt Communication

    private void ControlJSRequestTimeOut()
    {
        if (!m_waitingJSToAnswer)
        {
            return;
        }

        // Counts down from JS_TIMEOUT_DELAY; at 60 frames per second that is about 60 frames
        // before the request is given up.
        m_jsRequestTime -= Time.deltaTime;
        // Is it taking too much time? 
        if (m_jsRequestTime > 0)
        {
            return;
        }

        // The pending request and cookie name are copied before ResetJSRequest clears them, so
        // failure is reported for that request only.
        string lastCall = m_lastJSCall;
        string cookieName = m_cookieName;
        m_cookieName = string.Empty;
        ResetJSRequest();

        switch (lastCall)
        {
            case LOGIN_REQUEST:
                OnLogin(false);
                break;
            case AUTHORIZATION_REQUEST:
                OnAuthorization(false);
                break;
            // A timed-out cookie read reports null for the cookie it asked for, which clears that
            // stored credential.
            case COOKIE_REQUEST:
                if (cookieName.Equals(TEGID_COOKIE))
                {
                    OnTEGIdReceived(null);
                }
                else if (cookieName.Equals(AUTHID_COOKIE))
                {
                    OnAuthIdReceived(null);
                }
                else if (cookieName.Equals(AUTHPASS_COOKIE))
                {
                    OnAuthPassReceived(null);
                }
                break;
        }
    }

    /// <summary>
    /// Returns to idle: nothing pending and the timer refilled for the next request.
    /// </summary>
    private void ResetJSRequest()
    {
        m_waitingJSToAnswer = false;
        m_jsRequestTime = JS_TIMEOUT_DELAY;
        m_lastJSCall = string.Empty;
    }

    private bool IsResult(string p_requestName)
    {
        // Answers for anything other than the pending request are dropped; a matching answer ends
        // the request, so no timeout fires for it later.
        if (!m_lastJSCall.Equals(p_requestName))
        {
            return false;
        }

        // Cookie answers match on COOKIE_REQUEST alone, so AuthIdResult arriving while the TEGid
        // read is pending is still accepted here.
        ResetJSRequest();
        return true;
    }

    private void DoJSRequest(string request, string callback, params string[] p_params)
    {
        // Marks the request pending and restarts its timeout before any answer can arrive.
        m_lastJSCall = request;
        m_waitingJSToAnswer = true;
        m_jsRequestTime = JS_TIMEOUT_DELAY;
		
		// In simulation, SendMessage calls the named result method on this GameObject at once, so
		// the answer is handled before DoJSRequest returns.
		if(SimulateJSSuccessfulResponse) {
			DebugLog("SimulatingRequest");
	        string data = string.Empty;
	        if (request.Equals(LOGIN_REQUEST))
	        {
	            data = LOGGED;
	        }
	        else if (request.Equals(AUTHORIZATION_REQUEST))
	        {
	            data = AUTHORIZED;
	        }
	        else if (request.Equals(COOKIE_REQUEST))
	        {
	            // The simulated cookie value depends on m_cookieName, which the Request* methods
	            // set before calling here.
	            if (m_cookieName.Equals(TEGID_COOKIE))
	            {
	                data = "sample-teg-id";
	            }
	            else if (m_cookieName.Equals(AUTHID_COOKIE))
	            {
	                data = "sample-auth-id";
	            }
	            else if (m_cookieName.Equals(AUTHPASS_COOKIE))
	            {
	                data = "AUTH_PASS_PLACEHOLDER";
	            }
	        }
			DebugLog(data);
	        gameObject.SendMessage(callback, data);
		}
    }

    /// <summary>
    /// Checks the user login.
    /// </summary>
    public void CheckUserLogin()
    {
        // A new login check while any request is pending fails at once instead of replacing that
        // request.
        if (m_waitingJSToAnswer)
        {
            OnLogin(false);
            return;
        }

        DoJSRequest(LOGIN_REQUEST, "LoginCheckResult");
    }

    /// <summary>
    /// Checks the user authorization.
    /// </summary>
    public void CheckAuthorization()
    {
        // Same rule as the login check: a pending request makes this fail at once.
        if (m_waitingJSToAnswer)
        {
            OnAuthorization(false);
            return;
        }
        DoJSRequest(AUTHORIZATION_REQUEST, "AuthorizationCheckResult");
    }

    /// <summary>
    /// Requests the TEG id.
    /// </summary>
    public void RequestTEGId()
    {
        // A pending request makes the TEGid read fail at once with null, which clears the stored
        // TEGid.
        if (m_waitingJSToAnswer)
        {
            OnTEGIdReceived(null);
            return;
        }

        // The cookie name is stored before the request so that the timeout and the simulation know
        // which cookie is pending.
        m_cookieName = TEGID_COOKIE;
        DoJSRequest(COOKIE_REQUEST, "TEGidResult", m_cookieName);
    }

    public void RequestAuthId()
    {
        if (m_waitingJSToAnswer)
        {
            OnAuthIdReceived(null);
            return;
        }

        m_cookieName = AUTHID_COOKIE;
        DoJSRequest(COOKIE_REQUEST, "AuthIdResult", m_cookieName);
    }

    public void RequestAuthPass()
    {
        if (m_waitingJSToAnswer)
        {
            OnAuthPassReceived(null);
            return;
        }

        m_cookieName = AUTHPASS_COOKIE;
        DoJSRequest(COOKIE_REQUEST, "AuthPassResult", m_cookieName);
    }

    #region Request Results

    private void OnLogin(bool result)
    {
        if (onCheckLogin != null)
        {
            onCheckLogin(result);
        }
    }

    private void OnAuthorization(bool result)
    {
        if (onCheckAuthorization != null)
        {
            onCheckAuthorization(result);
        }
    }

    private void OnTEGIdReceived(string result)
    {
        // For example, "TEGid=abc" becomes "abc", and a null result from a timeout stays null.
        result = ParseJSResult(result);
        Debug.LogError("Received TEGid [" + result + "] from website."); 		

        // An empty or failed read stores null, so IsLogged stays false until a new value arrives,
        // unless m_logged was already set.
        TEGid = string.IsNullOrEmpty(result) ? null : result;

        if (onTEGIdReceived != null)
        {
            onTEGIdReceived(TEGid);
        }
    }

    private void OnAuthIdReceived(string result)
    {
        result = ParseJSResult(result);
        Debug.LogError("Received authid from website."); 		

        AUTHid = string.IsNullOrEmpty(result) ? null : result;

        if (onAuthIdReceived != null)
        {
            onAuthIdReceived(AUTHid);
        }
    }

    private void OnAuthPassReceived(string result)
    {
        result = ParseJSResult(result);
        Debug.LogError("Received authpass from website."); 				

        AUTHPass = string.IsNullOrEmpty(result) ? null : result;

        if (onAuthPassReceived != null)
        {
            onAuthPassReceived(AUTHPass);
        }
    }

    #endregion

    #region Result Callback

    /// <summary>
    /// Returns all the text after the first '='. For "TEGid=abc=1" that is "abc=1". Text with no
    /// '=' is returned unchanged.
    /// </summary>
    private string ParseJSResult(string p_data)
    {
        if (!string.IsNullOrEmpty(p_data))
        {
            string[] tokens = p_data.Split(new char[] { '=' }, 2);
            if (tokens.Length > 1)
            {
                return tokens[1];
            }
        }
        return p_data;
    }

    private void LoginCheckResult(string p_result)
    {
        if (!IsResult(LOGIN_REQUEST))
        {
            return;
        }

        // An empty reply counts as not logged; otherwise only an exact LOGGED passes.
        if (string.IsNullOrEmpty(p_result))
        {
            OnLogin(false);
        }
        else
        {
            OnLogin(p_result.Equals(LOGGED));
        }
    }


    private void AuthorizationCheckResult(string p_result)
    {
        if (!IsResult(AUTHORIZATION_REQUEST))
        {
            return;
        }

        // An empty reply counts as not authorized; otherwise only an exact AUTHORIZED passes.
        if (string.IsNullOrEmpty(p_result))
        {
            OnAuthorization(false);
        }
        else
        {
            OnAuthorization(p_result.Equals(AUTHORIZED));
        }
    }

    private void TEGidResult(string p_result)
    {
        if (!IsResult(COOKIE_REQUEST))
        {
            return;
        }

        // Cleared before the handler, so handlers that start the next cookie request keep the new
        // name.
        m_cookieName = string.Empty;
        OnTEGIdReceived(p_result);
    }

    private void AuthIdResult(string p_result)
    {
        if (!IsResult(COOKIE_REQUEST))
        {
            return;
        }

        // The cookie name is cleared before the handler runs, as in TEGidResult.
        m_cookieName = string.Empty;
        OnAuthIdReceived(p_result);
    }

    private void AuthPassResult(string p_result)
    {
        if (!IsResult(COOKIE_REQUEST))
        {
            return;
        }

        m_cookieName = string.Empty;
        OnAuthPassReceived(p_result);
    }

    #endregion

    #endregion
}
