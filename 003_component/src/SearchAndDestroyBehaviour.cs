/*
 * Makes this actor chase one of the two player characters. It picks again when it has no target or
 * when two seconds have passed since the last pick.
 */
using UnityEngine;

public class SearchAndDestroyBehaviour : OmniverseEntity {
	
	private CharacterActor m_thisActor;
	public CharacterActor ThisActor {
		get {
			if(m_thisActor == null) {
				m_thisActor = GetComponent<CharacterActor>();
			}
			return m_thisActor;
		}
	}
	
	private float m_lastChoiceTime = 0.0f;
	private float m_choiceCooldown = 2.0f;
	
	void Update() {
		if(ThisActor == null) { return; }
		PlayerActor k_ben10 = application.Game.Player.Ben10;
		PlayerActor k_rook = application.Game.Player.Rook;
		
		float k_ben10Distance = Vector3.Distance(transform.position, k_ben10.transform.position);
		float k_rookDistance = Vector3.Distance(transform.position, k_rook.transform.position);
		
		if(ThisActor.Target == null || m_lastChoiceTime + m_choiceCooldown < Time.time) {
			if(k_ben10.IsDead) {
				ThisActor.Target = k_rook.transform;
			} else if(k_rook.IsDead) {
				ThisActor.Target = k_ben10.transform;
			} else {
				// A dead player is skipped; otherwise the nearer one is chosen, and ties go to
				// Rook. For example, Ben10 at 5 and Rook at 5 gives Rook.
				ThisActor.Target = (k_ben10Distance >= k_rookDistance) ? k_rook.transform : k_ben10.transform;
			}
			m_lastChoiceTime = Time.time;
		}
	}
}
