/*
 * Turns screen touches into targets. GetScreenTarget casts a ray from the main game camera and
 * returns the nearest touch collider whose parent is on the given layer. IsTargeted latches that
 * hit until Update sees the left mouse button released. Actor finds the nearest ancestor on
 * ActorLayer that has a CharacterActor.
 */
using UnityEngine;
using System;

public class TouchCollider : OmniverseEntity {

	public LayerMask ActorLayer;
	[SerializeField] private CharacterActor m_actor;
	public CharacterActor Actor {
		get {
			if(m_actor) { return m_actor; }
			for(Transform k_temp=transform; k_temp!=null; k_temp = k_temp.parent) {
				// The layer index becomes a single mask bit (layer 8 gives 256), which is then
				// tested against ActorLayer.
				if(((1 << k_temp.gameObject.layer) & ActorLayer) != 0) {
					m_actor = k_temp.GetComponent<CharacterActor>();
					if(m_actor) { return m_actor; }
				}
			}
			return null;
		} 
	}
	
	public bool MobileInput = false;
	private bool m_isTargeted = false;
	
	void Awake() {
	}
	
	public bool IsTargeted(Vector2 p_inputScreenPosition) {
		// Once set, the flag stays true without further raycasts until Update clears it.
		if(!m_isTargeted && this == GetScreenTarget(p_inputScreenPosition, transform.parent.gameObject.layer)) {
			m_isTargeted = true;
		}
		return m_isTargeted;
	}
	
	public bool IsOverUI(Vector2 p_inputScreenPosition) {
		if(!application) { return false; }
		if(!application.UI) { return false; }
		
		Ray k_ray = application.UI.UICamera.ScreenPointToRay(p_inputScreenPosition);
		RaycastHit[] k_hits = Physics.RaycastAll(k_ray, float.MaxValue);
		if(k_hits.Length > 0) { return true; }
		return application.UI.Hud.IsLocked;
	}

	public TouchCollider GetScreenTarget(Vector2 p_inputScreenPosition, int p_parentLayer, GameObject p_parentGO = null) {
		if(!application) { return null; }
		
		Ray k_ray = application.Game.Camera.Main.ScreenPointToRay(p_inputScreenPosition);
		RaycastHit[] k_hits;
		// Distance along the ray down to the height of the collider's bottom; the raycast below
		// uses twice this length.
		float k_distance = (collider.bounds.min.y - k_ray.origin.y) / k_ray.direction.y;
		TouchCollider k_target = null;
		k_hits = Physics.RaycastAll(k_ray, k_distance*2.0f, Ben10Layer.TouchLayerBit);
        // Hits are sorted nearest first, so the first matching collider is the one returned.
        Array.Sort(k_hits, delegate(RaycastHit hit1, RaycastHit hit2) { return hit1.distance.CompareTo(hit2.distance); } );
		foreach(RaycastHit k_hit in k_hits) {
			k_target = k_hit.collider.GetComponent<TouchCollider>();
			if(k_target.transform.parent.gameObject.layer == p_parentLayer) {
				if(p_parentGO == k_target.transform.parent.gameObject) { continue; }
				// On the enemy layer, a target counts only if its parent has an actor that is not
				// in the Death state.
				if(p_parentLayer == Ben10Layer.EnemyLayer) {
					CharacterActor k_actor = k_target.transform.parent.GetComponent<CharacterActor>();
					if(k_actor != null && k_actor.CurrentState != CharacterState.Death) {
						return k_target;
					}
				} else {
					return k_target;
				}
			}
		}
		return null;
	}

	void Update() {
		if(!Input.GetKey(KeyCode.Mouse0) && m_isTargeted) {
			m_isTargeted = false;
		}
	}
}
