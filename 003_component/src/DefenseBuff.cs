/*
 * While active, sets the target's Defense to DefenseMultiplier and attaches an effect object
 * stretched to the height of its skinned mesh. When the buff completes or is destroyed, Clear sets
 * Defense back to 1 and destroys the effect.
 */
using UnityEngine;
using System;

public class DefenseBuff : GameBuff
{
    //-------------------------------------------------
    public GameObject Effect;

    private GameObject m_effect;
    
    public float DefenseMultiplier;
    
    //-------------------------------------------------
	public override void OnStart()
	{
        if(Target)
        {
            Renderer ren = Target.GetComponentInChildren<SkinnedMeshRenderer>();            
            
            m_effect = Instantiate(Effect) as GameObject;
            m_effect.name = m_effect.name.Replace("(Clone)", string.Empty);
            m_effect.transform.parent = Target.transform;
            m_effect.transform.localPosition = Vector3.zero;
            // A target without a skinned mesh keeps the effect prefab's own scale.
            if (ren)
                m_effect.transform.localScale = new Vector3(1,ren.bounds.size.y,1);
			
			Target.Defense = DefenseMultiplier;
        }
	}
	
	public override void OnComplete() 
	{
		Clear();
	}
	
	public override void OnDestroy()
	{
		Clear();
	}
	
	private void Clear()
	{
		if (Target)
		{
			Target.Defense = 1f;	
		}
		
		if(m_effect)
		{
			Destroy(m_effect);
		}
	}
}
