/*
 * Deactivates its GameObject on Awake; Update returns early outside puzzle mode.
 */
using UnityEngine;

public class PuzzleRoom : OmniverseEntity
{
	private void Awake() {
		gameObject.SetActive(false);
	}
	public void Update() {
		if(application.Game.GameMode != GameModes.Puzzle) {
			return;
		}
	}
}
