/*
 * Fades an NGUI sprite through a static instance. FadeIn and FadeOut start the DoFade coroutine,
 * which sets alpha to its start value and steps it by FadeSpeed per second each frame until it
 * passes the end, then clears IsFading. A fade-in hides the sprite at the end; a fade-out leaves
 * it shown.
 */
using UnityEngine;
using System.Collections;

public class TransitionControllerNGUI : MonoBehaviour {

	public enum FadeType {
		None,
		FadeIn,
		FadeOut
	}
	
	public static TransitionControllerNGUI instance;

	private static FadeType m_fadeState = FadeType.None;
	private static FadeType m_lastFadeState = FadeType.None;
	public static bool IsFading = false;
	
	private UISprite m_sprite;

	public float FadeSpeed = 1.0f;

	private Color m_fadeColor = Color.black;
	
	void Awake () {
		m_sprite = GetComponent<UISprite>();
		if(!m_sprite) {
			// Without a sprite the component removes itself and does not become the instance.
			Destroy(this);
			return;
		}
		m_lastFadeState = m_fadeState = FadeType.None;
		instance = this;
	}
	
	IEnumerator DoFade(FadeType type) {		
		m_fadeState = type;
		m_lastFadeState = type;
		if(m_fadeState == FadeType.FadeIn) {
			m_sprite.alpha = 1.0f;
		} else {
			m_sprite.alpha = 0.0f;
		}
		IsFading=true;
		
		m_sprite.enabled = true;
		
		// With FadeSpeed at 1, a fade takes about one second; at 2, about half a second.
		while(m_fadeState != FadeType.None) {
			if(m_fadeState == FadeType.FadeIn) {
				m_sprite.alpha -= FadeSpeed * Time.deltaTime;
				if(m_sprite.alpha <= 0.0f) {
					m_fadeState = FadeType.None;
					m_sprite.enabled = false;
				}
			} else {
				m_sprite.alpha += FadeSpeed * Time.deltaTime;
				if(m_sprite.alpha >= 1.0f) {
					m_fadeState = FadeType.None;
				}
			}
			yield return null;
		}
		IsFading=false;
	}

	public static void FadeIn() {
		if(!instance) { 
			return; 
		}
		instance.StartCoroutine(instance.DoFade(FadeType.FadeIn));
	}
	
	public static void FadeOut() {
		if(!instance) { return; }
		
		// The object is activated first because a coroutine cannot be started on an inactive
		// object.
		if(!instance.gameObject.activeSelf)
			instance.gameObject.SetActive(true);
		
		instance.StartCoroutine(instance.DoFade(FadeType.FadeOut));
	}
	
	public static bool IsFadeInFinished() {
		// Stays true until another fade starts, because the last fade type is kept after the fade
		// ends.
		return (!IsFading && m_fadeState == FadeType.None && m_lastFadeState == FadeType.FadeIn);
	}
	
	public static bool IsFadeOutFinished() {
		return (!IsFading && m_fadeState == FadeType.None && m_lastFadeState == FadeType.FadeOut);
	}
}
