/*
 * While active, sets the target's Speed to SpeedMultiplier and attaches an effect object at the
 * target's position. When the buff completes or is destroyed, Clear sets Speed back to 1 and
 * destroys the effect.
 */
using UnityEngine;
using System;

public class SpeedBuff : GameBuff
{
    //-------------------------------------------------
    public GameObject Effect;

    private GameObject m_effect;
    
    public float SpeedMultiplier;

    //-------------------------------------------------
	public override void OnStart()
	{
        if(Target)
        {
            Renderer ren = Target.GetComponentInChildren<SkinnedMeshRenderer>();
            
            // Created at the target's pose, then parented and zeroed so it follows the target. It
            // keeps the prefab's scale rather than being stretched to the mesh.
            m_effect = Instantiate(Effect,Target.transform.position,Target.transform.rotation) as GameObject;
            m_effect.name = m_effect.name.Replace("(Clone)", string.Empty);
            m_effect.transform.parent = Target.transform;
            m_effect.transform.localPosition = Vector3.zero;
            
            Target.Speed = SpeedMultiplier;
        }
	}
	
	//-------------------------------------------------
	public override void OnComplete()
	{
		Clear();
	}
	
	//-------------------------------------------------
	public override void OnDestroy()
	{
		Clear();
	}
	
	//-------------------------------------------------
	private void Clear()
	{
		if (Target)
		{
			Target.Speed = 1f;
		}
		
		if(m_effect)
		{
			Destroy(m_effect);
		}
	}
}
