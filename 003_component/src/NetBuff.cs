/*
 * Nets the target: an effect object grows around it and its Speed becomes SpeedMultiplier. With a
 * multiplier of zero or less, the net stays where the target stood, the target's Agent is locked
 * and its attack is cancelled. Clear undoes this, shrinks and destroys the effect, and destroys
 * the buff. A static per-target count, shared by all NetBuff instances, holds Speed until every
 * net on that target has cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NetBuff : GameBuff
{
    //-------------------------------------------------
    public float SpeedMultiplier;
    public GameObject Effect;
    public float HeightScale = 0.5f;
    
    private GameObject m_effect;
    private float m_speed;

    /// <summary>
    /// Example: two nets on one target raise its count to 2. The first clear drops it to 1 and
    /// leaves Speed alone; the second drops it to 0 and restores Speed 1.
    /// </summary>
    private static Dictionary<CharacterActor,int> m_netCount = new Dictionary<CharacterActor, int>();
    private bool m_cleared = false;

    //-------------------------------------------------
    public override void OnStart()
    {
        if (Target)
        {
            Renderer ren = Target.GetComponentInChildren<SkinnedMeshRenderer>();
            // Removes an effect left by an earlier activation of this instance before making a new
            // one.
            if (m_effect != null) { Destroy(m_effect); }

            m_effect = Instantiate(Effect) as GameObject;
            m_effect.name = m_effect.name.Replace("(Clone)", string.Empty);
            if (SpeedMultiplier <= 0)
            {
                m_effect.transform.parent = Target.transform.parent; //Assume target is the agent so this should be the room.
                m_effect.transform.position = Target.transform.position;
            }
            else
            {
                m_effect.transform.parent = Target.transform;
                m_effect.transform.localPosition = Vector3.zero;
            }

            // Fits the mesh footprint slightly inside its width and scales height by HeightScale,
            // e.g. size 2 and default 0.5 give 1.9 by 2.2; a target without a skinned mesh keeps
            // the effect's own scale.
            Vector3 scale = ren ? new Vector3(ren.bounds.size.x * 0.95f, ren.bounds.size.y * HeightScale * 2.2f, ren.bounds.size.z * 0.95f) : m_effect.transform.localScale; 
            // A target with a RookActor gets a fixed scale instead of the mesh-based one.
            if(Target.GetComponentInChildren<RookActor>() != null)
            {
                scale = new Vector3(1.5f,4.5f,1.5f); 
            }
            
            iTween.ScaleTo(m_effect.gameObject,iTween.Hash("scale",scale,"time",0.8f,"easetype",iTween.EaseType.easeOutBack));
 
            if(!m_netCount.ContainsKey(Target))
            {
                m_netCount.Add(Target,0);
            }

            m_netCount[Target]++;
            Target.Speed = SpeedMultiplier; 
            if(SpeedMultiplier <= 0 )
            {
                Agent agent = Target.GetComponent<Agent>();
                if(agent)
                {
                    agent.Lock();
                    Target.CancelAttack();
                }
            }

            // Schedules Clear after Duration, independent of the step counting in GameBuff.Update.
            Utils.InvokeLater(Duration, Clear);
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
        // Clear can be reached from the scheduled call, from OnComplete and from OnDestroy, which
        // the Destroy(this) below also triggers. The flag lets only the first call act.
        if (m_cleared) { return; }
        m_cleared = true;

        if (Target )
        {
            // The count and Speed change one second after Clear, not at once.
            Utils.InvokeLater(1f, () =>
            {
                m_netCount[Target]--;
                if (m_netCount[Target] <= 0)
                {
                    Target.Speed = 1f;
                }
            });

            if (SpeedMultiplier <= 0)
            {
                Agent agent = Target.GetComponent<Agent>();
                if (agent)
                {
                    agent.Unlock();
                }
            }
        }

        if (m_effect)
        {
            // The effect shrinks over 0.8 seconds and is destroyed at 1.5 seconds, before the buff
            // itself at 2 seconds.
            iTween.ScaleTo(m_effect.gameObject,iTween.Hash("scale",Vector3.zero,"time",0.8f,"easetype",iTween.EaseType.easeInBack));
            Destroy(m_effect, 1.5f);
        }
        Destroy(this,2f);
    }
}
