/*
 * At start, if the flag is set and voice-overs are off in the profile, disables this object's
 * AudioSource and PlaySoundAction. Either component may be missing.
 */
using UnityEngine;

public class DisableSoundBySetting : OmniverseEntity
{
	public bool DisableIfVoiceOverDisabled;
	
	void Start()
	{
		if(DisableIfVoiceOverDisabled && !application.Controller.Profile.VoiceOvers)
		{
			AudioSource audio = this.audio;
			PlaySoundAction action = GetComponent<PlaySoundAction>();
			
			if(audio) audio.enabled = false;
			if(action) action.enabled = false;
		}
	}
}
