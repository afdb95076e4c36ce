/*
 * Runs the startup load. Start resets the profile data, loads the locally stored profile, then
 * reports success through ProfileLoaded, which signals the sibling LoadingController.
 * LoadConfigurationFile instead fetches and parses config.xml, then runs the remote profile load
 * and ends in the same handler.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Controls the game load.
/// </summary>
public class LoadController : OmniverseEntity 
{
    private const string CONFIG_FILE_LOCATION = "config.xml";
	
	protected void Start()
	{
        application.Controller.Profile.Data.Reset();
        application.Controller.Profile.LoadProfileLocal();
        ProfileLoaded(true);
	}
	
    protected IEnumerator LoadConfigurationFile()
    {
        //Load the server and game configuration.
        string path = Singleton<GameConfiguration>.Instance.GamePath + CONFIG_FILE_LOCATION;
		WWW con = new WWW(path);
        
        yield return con;
        
        // Text before the first '<' is dropped so parsing begins at the markup; the profile load
        // starts only after a clean download and a successful parse.
        if (con.isDone && string.IsNullOrEmpty(con.error) && Singleton<GameConfiguration>.Instance.LoadFromXml(con.text.Substring(con.text.IndexOf('<'))))
        {
            //Loads profile
            ProfileLoader.Instance.OnProfileLoaded += ProfileLoaded;
            ProfileLoader.Instance.LoadProfile();
        }
    }
	
    protected void ProfileLoaded (bool p_success)
    {
        ProfileLoader.Instance.OnProfileLoaded -= ProfileLoaded;
		DebugLog ("LoadController.ProfileLoaded: " + p_success);
		
        GetComponent<LoadingController>().LoadComplete();
    }
}
