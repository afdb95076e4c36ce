/*
 * On start, paints the child camera's background in the fog color. It then applies the far clip of
 * the first PalleteList entry whose Level occurs in the scene name. For ship and diamond scenes it
 * also attaches a background effect to the camera.
 */
using System.Collections.Generic;
using UnityEngine;
public class CameraCustomize : MonoBehaviour
{
	[System.Serializable]
	public class Customization
	{
		public string Level;
		public int Far = 1000;
	}
	
	public List<Customization> PalleteList;
	
	void Start ()
	{
		Camera cam = GetComponentInChildren<Camera> ();
		cam.backgroundColor = RenderSettings.fogColor;
		string lvl = Application.loadedLevelName;
		foreach (Customization cus in PalleteList) {
			// The scene name is lowercased before the test but Level is not, so Level values must
			// be lowercase to match.
			if (lvl.ToLower ().Contains (cus.Level)) {
				cam.far = cus.Far;
				
				if (lvl.Contains ("ship")) {
					GameObject go = Instantiate (Resources.Load ("fx_background_ship")) as GameObject;
					// Zero local position and rotation under the camera make the effect move and
					// turn with it.
					go.transform.parent = cam.transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
                } else if (lvl.Contains("diamond")) {
                    GameObject go = Instantiate(Resources.Load("fx_background_diamond")) as GameObject;
					go.transform.parent = cam.transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
                }
				// Only the first matching entry applies, so list order decides which entry wins
				// when several match.
				break;
			}
		}
	}
}
