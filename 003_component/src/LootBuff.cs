/*
 * Turns on the game-wide BetterLoot flag while active and shows an effect on the target. When the
 * buff completes or is destroyed, Clear turns the flag off and destroys the effect.
 */
using UnityEngine;
using System;

public class LootBuff : GameBuff
{
    //-------------------------------------------------
    public GameObject Effect;

    private GameObject m_effect;
    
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
            if (ren)
            {
                m_effect.transform.localScale = new Vector3(1,ren.bounds.size.y,1);
            }
			
			// Checks each link from the target to the game in turn, so a target without that full
			// chain only gets the effect.
			if (Target.application && Target.application.Controller && Target.application.Controller.Game)
            {
                Target.application.Controller.Game.BetterLoot = true;
            }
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
		// The same null chain as in OnStart guards the reset of the flag.
		if (Target && Target.application && Target.application.Controller && Target.application.Controller.Game)
		{
			Target.application.Controller.Game.BetterLoot = false;
		}
		
		if(m_effect)
		{
			Destroy(m_effect);
		}
	}
}
