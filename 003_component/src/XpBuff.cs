/*
 * While active, sets the game-wide XpMultiplier to this buff's value and attaches an effect object
 * stretched to the target's skinned mesh height. When the buff completes or is destroyed, Clear
 * sets the multiplier back to 1 and destroys the effect.
 */
using UnityEngine;
using System;

public class XpBuff : GameBuff
{
    //-------------------------------------------------
    public GameObject Effect;

    private GameObject m_effect;

    public int XpMultiplier;

    //-------------------------------------------------
    public override void OnStart()
    {
        if (Target)
        {
            Renderer ren = Target.GetComponentInChildren<SkinnedMeshRenderer>();

            m_effect = Instantiate(Effect) as GameObject;
            m_effect.name = m_effect.name.Replace("(Clone)", string.Empty);
            m_effect.transform.parent = Target.transform;
            m_effect.transform.localPosition = Vector3.zero;
            if (ren)
            {
                m_effect.transform.localScale = new Vector3(1, ren.bounds.size.y, 1);
            }

            // Checks each link from the target to the game, so if any is missing the multiplier is
            // left alone and only the effect appears.
            if(Target.application && Target.application.Controller && Target.application.Controller.Game)
            {
                Target.application.Controller.Game.XpMultiplier = XpMultiplier;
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
        if (Target && Target.application && Target.application.Controller && Target.application.Controller.Game)
        {
            Target.application.Controller.Game.XpMultiplier = 1;
        }

        if (m_effect)
        {
            Destroy(m_effect);
        }
    }
}
