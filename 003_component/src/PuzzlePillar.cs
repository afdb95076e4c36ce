/*
 * Links itself to the first CrystalPuzzleElement among its children at Start, or logs when none
 * exists.
 */
using UnityEngine;

public class PuzzlePillar : OmniverseEntity
{
	public CrystalPuzzleElement Crystal;
	
	void Start() {
		Crystal = GetComponentInChildren<CrystalPuzzleElement>();
		if(Crystal != null) {
			Crystal.Pillar = this;
		} else {
			DebugLog("Pillar not found.");
		}
	}
}
