/*
 * At start, moves each Target to its Position on the checked axes only, keeps the target's own
 * coordinates on unchecked axes, and then removes this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class PositionPairs : OmniverseEntity {
	
	[System.Serializable]
	public class Pair {
		public Transform Target;
		public Transform Position;
	}
	
	public List<Pair> Pairs;
	
	public bool X;
	public bool Y;
	public bool Z;
	
	void Start() {
		foreach(Pair k_pair in Pairs) {
			Vector3 k_pos = k_pair.Position.position;
			if (!X) { k_pos.x = k_pair.Target.position.x; }
			if (!Y) { k_pos.y = k_pair.Target.position.y; }
			if (!Z) { k_pos.z = k_pair.Target.position.z; }
			k_pair.Target.position = k_pos;
		}
		Destroy(this);
	}
}
