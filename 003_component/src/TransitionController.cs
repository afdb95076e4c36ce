/*
 * Draws a full-screen black overlay in OnGUI, with its alpha held in static state, so the static
 * FadeIn and FadeOut work without an instance reference. A fade starts only when none is running.
 * Update moves alpha by deltaTime each frame, so a fade lasts about one second. It then clears the
 * state and records which fade finished, for the IsFade*Finished checks.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour {

	public enum FadeType {
		None,
		FadeIn,
		FadeOut
	}
	
	private static FadeType m_fadeState = FadeType.None;
	private static FadeType m_lastFadeState = FadeType.None;
	private static float m_alpha = 0.0f;
	
	private Color m_fadeColor = Color.black;
	private Rect m_screenRect = new Rect(0, 0, 0, 0);
	private Texture2D m_fadeTexture;

	void Awake () {
		m_fadeColor = Color.black;
		m_screenRect = new Rect(0, 0, 0, 0);
		// A 1x1 white texture; GUI.color tints it when it is drawn.
		m_fadeTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		m_fadeTexture.SetPixel(0, 0, Color.white);
		m_fadeTexture.Apply();
	}
	
	void OnGUI () {
		if(m_fadeTexture == null) { return; }
		
		m_fadeColor.a = m_alpha;
		
		GUI.color = m_fadeColor;
		m_screenRect.width = Screen.width;
		m_screenRect.height = Screen.height;
		GUI.DrawTexture(m_screenRect, m_fadeTexture);
	}
	
	public static void FadeIn() {
		// A call made while a fade is running is ignored.
		if(m_fadeState == FadeType.None) {
			m_alpha = 1.0f;
			m_lastFadeState = m_fadeState;
			m_fadeState = FadeType.FadeIn;
		}
	}
	
	public static void FadeOut() {
		if(m_fadeState == FadeType.None) {
			m_alpha = 0.0f;
			m_lastFadeState = m_fadeState;
			m_fadeState = FadeType.FadeOut;
		}
	}
	
	public static bool IsFadeInFinished() {
		return (m_alpha <= 0.0f && m_fadeState == FadeType.None && m_lastFadeState == FadeType.FadeIn);
	}
	
	public static bool IsFadeOutFinished() {
		return (m_alpha >= 1.0f && m_fadeState == FadeType.None && m_lastFadeState == FadeType.FadeOut);
	}

	public static bool IsFading() {
		return (m_fadeState != FadeType.None);
	}
	
	void Update () {
		if(m_fadeState == FadeType.FadeIn) {
			// Alpha can pass zero by up to one frame's deltaTime before the state resets.
			if(m_alpha > 0) {
				m_alpha -= Time.deltaTime;
			} else {
				m_lastFadeState = m_fadeState;
				m_fadeState = FadeType.None;
			}
		} else if(m_fadeState == FadeType.FadeOut) {
			if(m_alpha < 1.0f) {
				m_alpha += Time.deltaTime;
			} else {
				m_lastFadeState = m_fadeState;
				m_fadeState = FadeType.None;
			}
		}
	}
}
