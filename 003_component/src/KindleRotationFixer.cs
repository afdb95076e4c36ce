/*
 * On five listed device models the object is kept across scene loads; on any other model it is
 * destroyed in Awake, so its Update never runs there.
 */
using UnityEngine;

public class KindleRotationFixer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(SystemInfo.deviceModel == "Amazon KFAPWA"
		   || SystemInfo.deviceModel == "Amazon KFAPWI" 
		   || SystemInfo.deviceModel == "Amazon KFTHWA" 
		   || SystemInfo.deviceModel == "Amazon KFTHWI" 
		   || SystemInfo.deviceModel == "Amazon KFSOWI")
		{
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The screen orientation is set to the opposite landscape value from the one the device
		// reports.
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		else if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
	}
}
