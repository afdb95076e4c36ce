/*
 * Scales a named head bone up while the profile's big head setting is on. When the setting is off,
 * it restores the scale captured in Awake.
 */
using UnityEngine;

public class BigHeadMode : OmniverseEntity
{
	//-------------------------------------------------------
	//                          FIELDS
	//-------------------------------------------------------
	//Public Variables	
	public string HeadBoneName;
	public float BigHeadMultiplier;
	
	//Private Variables
	private Transform m_headBone;
	private Vector3 m_defaultHeadScale;
	
	//-------------------------------------------------------
	//                    MONOEHAVIOUR METHODS
	//-------------------------------------------------------
	void Awake()
	{
		m_headBone = Utils.FindBone(transform, HeadBoneName);
		m_defaultHeadScale = m_headBone.localScale;
	}
	
	/// <summary>
	/// LateUpdate runs after animation each frame, so this scale overrides any the animator wrote.
	/// With a multiplier of 2, a (1,1,1) bone becomes (2,2,2).
	/// </summary>
	void LateUpdate () {
		if(!application.Controller.Profile.BigHeadMode)
			m_headBone.localScale = m_defaultHeadScale;
		else
			m_headBone.localScale = BigHeadMultiplier * m_defaultHeadScale;
	}
}
