/*
 * Alternates each emitter's projectiles between their normal spot and a named alternate bone. A
 * static map shared by all instances keeps a 0/1 counter per emitter actor. A shot fired on 1
 * moves to the bone and aims at the emitter's target, but only when the emitter has one.
 */
using UnityEngine;
using System.Collections.Generic;

public class DualEmitter : OmniverseEntity
{
	public string AlternateEmitterBone;
	private static Dictionary<CharacterActor, int> currentEmitterMap = new Dictionary<CharacterActor, int>();
	
	private void Start()
	{
		ProjectileEntity projEnt = GetComponent<ProjectileEntity>();
		
		if(!currentEmitterMap.ContainsKey(projEnt.Emitter))
		{
			currentEmitterMap[projEnt.Emitter] = 0;
		}
		
		int currentEmitter = currentEmitterMap[projEnt.Emitter];
		if(currentEmitter == 1 && projEnt.Emitter.Target != null)
		{
			GameObject alternateEmitter = projEnt.Emitter.FindBone(AlternateEmitterBone, projEnt.Emitter.transform);
			transform.position = alternateEmitter.transform.position;
			projEnt.Direction = (projEnt.Emitter.Target.position - transform.position).normalized;
			transform.LookAt(projEnt.Emitter.Target);
		}
		
		// The counter flips even when the target is missing, so the alternation keeps its rhythm.
		currentEmitterMap[projEnt.Emitter] = (currentEmitter+1)%2;
	}
}
