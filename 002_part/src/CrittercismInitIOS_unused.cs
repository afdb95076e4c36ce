///	<summary>
///	Initialize Crittercism SDK
///	Not modified yet suitable for IOS device.
///	<summary>
using UnityEngine;

public class CrittercismInitIOS_unused : MonoBehaviour
{
	private const string CrittercismAppID = "YOUR_CRITTERCISM_APP_ID";
	
	void Awake()
	{
		// Init runs in Awake, so crash reporting starts before any Start method.
		CrittercismIOS.Init(CrittercismAppID);
	}
}
