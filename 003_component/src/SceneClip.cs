/*
 * At start, finds the first entry whose Level text appears in the lowercased scene name. It
 * re-adds that entry's clips to this object's Animation under their own names, then plays PlayClip
 * if one is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneClip : MonoBehaviour {

	[System.Serializable]
	public class Clip {
		public string Level;
		public AnimationClip PlayClip;
		public List<AnimationClip> AnimationClipList;
	}
	public List<Clip> List;
	
	void Start() {
		string k_levelName = Application.loadedLevelName;
		foreach(Clip k_data in List) {
			// Only the scene name is lowercased, so Level must be written in lowercase to match.
			if(k_levelName.ToLower().Contains(k_data.Level)) {
				Animation k_animation = animation;
				if(k_animation) {
					foreach(AnimationClip k_clip in k_data.AnimationClipList) {
						k_animation.RemoveClip(k_clip.name);
						k_animation.AddClip(k_clip, k_clip.name);
					}
					if(k_data.PlayClip) {
						k_animation.Play(k_data.PlayClip.name);
					}
				}
				break;
			}
		}
	}

	public void SetAnimationSpeed(float p_speed) {
		animation[animation.clip.name].speed = p_speed;
	}
}
