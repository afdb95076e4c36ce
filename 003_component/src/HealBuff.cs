/*
 * Heals the target over time while active, with an effect object stretched to the height of its
 * skinned mesh. Clear only destroys the effect, since nothing else was changed.
 */
using UnityEngine;
using System;

public class HealBuff : GameBuff
{
    //-------------------------------------------------
    public GameObject Effect;

    private GameObject m_effect;
    
    public float HealthPerTime;
    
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
            if (ren != null)
                m_effect.transform.localScale = new Vector3(1,ren.bounds.size.y,1);
        }
	}
	
	//-------------------------------------------------
	public override void OnUpdate()
	{
        if (Target)
        {
            // Heals HealthPerTime per second, never above MaxHealth. At 95 of 100 health, a rate
            // of 20 and a 0.5 second frame give min(100, 105) = 100.
            Target.Health = Mathf.Min(Target.MaxHealth,Target.Health + HealthPerTime*Time.deltaTime);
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
		if(m_effect)
		{
			Destroy(m_effect);
		}
	}
}
