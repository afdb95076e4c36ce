/*
 * Marks an actor's aim point. Owner finds the CharacterActor on this object or its nearest
 * ancestor and caches it. Update holds the world rotation at identity.
 */
using UnityEngine;

public class Target : OmniverseEntity {
	
	[SerializeField] private CharacterActor m_owner;
	public CharacterActor Owner {
		get {
			if(m_owner == null) {
				m_owner = GetComponent<CharacterActor>();
				Transform k_temp = transform.parent;
				while(m_owner == null && k_temp != null) {
					DebugLog(name + "> Testing " + k_temp);
					m_owner = k_temp.GetComponent<CharacterActor>();
					k_temp = k_temp.parent;
				}
				DebugLog(name + "> Owner: " + m_owner);
			}
			return m_owner;
		}
	}
	
	public bool Active;
	
	void Update() {
		transform.rotation = Quaternion.identity;
	}
}
