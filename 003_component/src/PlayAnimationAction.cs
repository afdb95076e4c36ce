/*
 * Plays Clip on this object's Animation, adding that component first if it is missing.
 */
using UnityEngine;

public class PlayAnimationAction : GameAction 
{
	public AnimationClip Clip;
	
	public override void OnAction ()
	{
		if (animation == null)
		{
			gameObject.AddComponent<Animation>();
		}
		
		animation.clip = Clip;
		animation.Play();
	}
}
