/*
 * Forwards a content request for a placement name to PlayHavenManager.instance, through one shared
 * component that is found in the scene or created on first access.
 */
using UnityEngine;

public class PlayHavenManagerWrapper : MonoBehaviour {
	// Singleton stuff	
	static private PlayHavenManagerWrapper m_Instance;
	
	static public PlayHavenManagerWrapper Instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(PlayHavenManagerWrapper)) as PlayHavenManagerWrapper;
				if (m_Instance == null) {
					// create GameObject to prevent a single instance error
					GameObject go = new GameObject( "_PlayHavenManagerWrapper" );
					// The object survives scene loads, so later calls reuse it.
					DontDestroyOnLoad( go );
					m_Instance = go.AddComponent<PlayHavenManagerWrapper>();
				}
			}

			return m_Instance;
		}
	}
	
	public void RequestContent(string p_placement)
	{
		// A null or empty placement, or a missing manager, drops the request without error.
		if(string.IsNullOrEmpty(p_placement))
		{
			return;
		}
		
		if(PlayHavenManager.instance != null)
		{
			PlayHavenManager.instance.ContentRequest(p_placement);
		}
	}
}
