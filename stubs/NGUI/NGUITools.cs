// Stand-in for NGUI's NGUITools, written for this port: the helpers the game calls. Broadcast sends
// a message to every active object; FindInParents looks up the hierarchy; PlaySound plays a clip
// once through the scene's audio listener (nothing is heard).
using UnityEngine;

public static class NGUITools
{
	public static void Broadcast(string p_function)
	{
		Broadcast(p_function, null);
	}

	public static void Broadcast(string p_function, object p_parameter)
	{
		foreach (Object __object in Object.FindObjectsOfType(typeof(GameObject)))
		{
			((GameObject)__object).SendMessage(p_function, p_parameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The first T on the object or on one of its parents, nearest first; null when there is none.
	/// </summary>
	public static T FindInParents<T>(GameObject p_go) where T : Component
	{
		if (p_go == null) return null;
		for (Transform __transform = p_go.transform; __transform != null; __transform = __transform.parent)
		{
			T __found = __transform.GetComponent<T>();
			if (__found != null) return __found;
		}
		return null;
	}

	/// <summary>
	/// Plays the clip once from the audio listener's object (given an AudioSource if it has none);
	/// nothing plays when there is no clip, no listener or the volume is off.
	/// </summary>
	public static void PlaySound(AudioClip p_clip)
	{
		if (p_clip == null || AudioListener.volume < 0.01f) return;
		AudioListener __listener = Object.FindObjectOfType<AudioListener>();
		if (__listener == null) return;
		AudioSource __source = __listener.audio;
		if (__source == null) __source = __listener.gameObject.AddComponent<AudioSource>();
		__source.PlayOneShot(p_clip, 1f);
	}
}
