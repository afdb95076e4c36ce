/*
 * Runs the remote profile load as a chain of one-shot event handlers on ProfileController: login
 * check, authorization check, then reads of the TEGid, authid and authpass cookies. Each step
 * subscribes to the next event before making its request and unsubscribes itself when it fires.
 * With all three credentials present it downloads the profile JSON from the configured service
 * URL, stores the version and the profile data, and raises OnProfileLoaded with the outcome. A
 * failed login or authorization check, or a missing credential, ends the chain early with false.
 * m_loading and m_lastLoad stop repeat calls from starting overlapping chains.
 */
using System;
using System.Collections;
using UnityEngine;
using LitJson;

public class ProfileLoader : OmniverseEntity
{
    private static ProfileLoader m_profileLoader;
    /// <summary>
    /// Version of the stored profile; set from the load response and from each save response, and
    /// sent with every save.
    /// </summary>
    public static int ProfileVersion;
    private bool m_loading;
    /// <summary>
    /// Starts at -10 so the first call is not throttled; the "m_lastLoad &gt; 0" test also exempts
    /// a load started at time 0.
    /// </summary>
    private float m_lastLoad = -10;

    public event Action<bool> OnProfileLoaded;

    public static ProfileLoader Instance
    {
        get
        {
            if (m_profileLoader == null)
            {
                GameObject loader = new GameObject("ProfileLoader");
                m_profileLoader = loader.AddComponent<ProfileLoader>();
            }
            return m_profileLoader;
        }
    }

    public void LoadProfile()
    {
        // Ignored while a chain runs or within 5 seconds of the last start; for example, after a
        // start at 12.0 a call at 16.9 returns, while one at 17.1 proceeds.
        if (m_loading || (m_lastLoad > 0 && Time.time - m_lastLoad < 5))
        {
            return;
        }

        m_loading = true;
        m_lastLoad = Time.time;

        // The handler is subscribed before the call because the answer can arrive inside
        // CheckUserLogin, when a request is already pending or in simulation.
        ProfileController.Instance.onCheckLogin += CheckLogin;
        ProfileController.Instance.CheckUserLogin();
    }

    protected void CheckLogin(bool p_valid)
    {
        // Unsubscribing first means each handler fires once per chain.
        ProfileController.Instance.onCheckLogin -= CheckLogin;
		DebugLog("CheckLogin");
        if (p_valid)
        {
            ProfileController.Instance.onCheckAuthorization += CheckAuthorization;
            ProfileController.Instance.CheckAuthorization();
        }
        else
        {
            ProfileLoaded(false);
        }
    }

    protected void CheckAuthorization(bool p_valid)
    {
        ProfileController.Instance.onCheckAuthorization -= CheckAuthorization;
		DebugLog("CheckAuthorization");
        if (p_valid)
        {
            ProfileController.Instance.onTEGIdReceived += TEGIdReceived;
            ProfileController.Instance.RequestTEGId();
        }
        else
        {
            ProfileLoaded(false);
        }
    }

    /// <summary>
    /// The cookie value is not checked here; all three are checked together after the last read.
    /// </summary>
    protected void TEGIdReceived(string p_data)
    {
        ProfileController.Instance.onTEGIdReceived -= TEGIdReceived;

        ProfileController.Instance.onAuthIdReceived += AuthIdReceived;
        ProfileController.Instance.RequestAuthId();
    }

    protected void AuthIdReceived(string p_data)
    {
        ProfileController.Instance.onAuthIdReceived -= AuthIdReceived;

        ProfileController.Instance.onAuthPassReceived += AuthPassReceived;
        ProfileController.Instance.RequestAuthPass();
    }

    protected void AuthPassReceived(string p_data)
    {
        ProfileController.Instance.onAuthPassReceived -= AuthPassReceived;

        // All three cookies are required, as IsLogged requires them.
        if (!string.IsNullOrEmpty(ProfileController.TEGid) && !string.IsNullOrEmpty(ProfileController.AUTHid) && !string.IsNullOrEmpty(ProfileController.AUTHPass))
        {
            StartCoroutine(LoadPlayerProfile());
        }
        else
        {
            ProfileLoaded(false);
        }
    }

    private IEnumerator LoadPlayerProfile()
    {
        string url = Singleton<GameConfiguration>.Instance.ServiceUrl;

        WWW con = null;
        // With no service URL, con stays null and the load ends in the "not logged in" branch with
        // false.
        if (!string.IsNullOrEmpty(url))
        {
            con = new WWW(url);
            yield return con;
        }

        yield return null;

        bool loaded = false;
        if (con != null)
        {
            if (con.isDone)
            {
                if (string.IsNullOrEmpty(con.error))
                {
                    string response = con.text;
					DebugLog("LoadPlayerProfile Response: " + response);
					
					try
					{
						//All responses will be in JSON
						if(response.Contains("version")) {
							JsonData data = JsonMapper.ToObject(response);
							if (data != null)
							{
			                    if (data["version"] != null)
			                    {
			                        ProfileVersion = (int)data["version"];
			                    }
								else
								{
									Debug.LogError("data[version] == null");
								}
								
			                    if (data["data"] != null)
			                    {
									DebugLog("data[\"data\"]: " + data["data"]);
			                        // The nested data object is serialized back to text and then
			                        // mapped onto OmniverseProfile.
			                        string tempData = JsonMapper.ToJson(data["data"]);
									DebugLog("tempData: " + tempData);
			                        if (!string.IsNullOrEmpty(tempData))
			                        {
										DebugLog("Loading Profile Data with: "+tempData);
			                            application.Controller.Profile.Data = JsonMapper.ToObject<OmniverseProfile>(tempData);
										DebugLog("Profile Data after Load: "+application.Controller.Profile.Data.ToString());
			                            loaded = application.Controller.Profile.Data != null;
			                        }
									else
									{
										Debug.LogError("tempData == null || empty");
									}
			                    }
			                    else
			                    {
			                        Debug.LogError("Failed to load data from the API. A new profile will be created.\n" + response);
			                    }
							}
							else
							{
								Debug.LogError("data == null : " + data);
							}
						}
						else {
							Debug.LogError("Invalid data received from API. \n"+response);
						}
					}
					catch (Exception ex) 
					{
						Debug.LogError("Failed to load data from the API. A new profile will be created.\n" + ex.Message + "\n" + ex.StackTrace + "\n" + response);
					}

                    yield return null;

                    // Set after any response without a transport error, even one whose content
                    // failed to parse, in which case loaded is still false.
                    ProfileController.ProfileLoaded = true;
                }
                else
                {
                    Debug.LogError("Failed to load user profile from the server at " + url + "\n" + con.error);
                }
            }
            else
            {
                Debug.LogError("Failed to connect to the server at " + url);
            }
        }
        else
        {
            Debug.LogError("User is not logged in.");
        }

        // loaded is true only when profile data was mapped; every other path reports false.
        ProfileLoaded(loaded);
    }

    protected void ProfileLoaded(bool p_loaded)
    {
        // Clears the in-progress flag so LoadProfile can run again once the 5-second window has
        // passed.
        m_loading = false;
		DebugLog("ProfileLoader.ProfileLoaded: " + p_loaded);
        if (OnProfileLoaded != null)
            OnProfileLoaded(p_loaded);
    }

    protected class ApiError
    {
        public int code;
        public bool success;
        public string description;
    }	
}
