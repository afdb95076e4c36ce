///	<summary>
///	Initialize Crittercism SDK
///	<summary>
using UnityEngine;

public class CrittercismInit : MonoBehaviour
{
	#region members
	private const string CrittercismAppID = "YOUR_CRITTERCISM_APP_ID";
	private const bool	 bDelaySendingAppLoad = false;
	private const bool	 bShouldCollectLogcat = false;
	private const string CustomVersionName = "";
	#endregion
	
	#region MonoBehaviour
	void Awake()
	{
		// Initialises the SDK once, in Awake, with the app ID and the two flags declared above.
		CrittercismAndroid.Init(CrittercismAppID
								, bDelaySendingAppLoad
								, bShouldCollectLogcat
								,""
								);

		// Passing this removes only this component, not the GameObject it is attached to.
		Destroy(this); // It destroys the instance when it's done.
	}
	
	void Update()
	{
		// Forwards each frame's Update to the SDK for as long as this component exists.
		CrittercismAndroid.Update();
	}

	#endregion
}
