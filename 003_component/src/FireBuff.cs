/*
 * Burns the target while active. It attaches an effect object, appends a tint material to the
 * target's first skinned mesh renderer, and deals DamagePerTime damage per second through
 * per-frame calls. Clear removes the tint by name and destroys the effect, whether the buff
 * completes or is destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FireBuff : GameBuff
{
    //-------------------------------------------------
    public GameObject Effect;
    public Material Tint;

    private List<Renderer> m_targetRenderer;
    private GameObject m_effect;
    
    public float DamagePerTime;
    
    //-------------------------------------------------
    private void Start()
    {
        // Tint is replaced by a copy that keeps the original's name, because Clear finds the tint
        // among the renderer's materials by that name.
        Tint = Instantiate(Tint) as Material;
        Tint.name = Tint.name.Replace("(Clone)", string.Empty);
    }

    //-------------------------------------------------
	public override void OnStart()
	{
        if(Target)
        {
            m_effect = Instantiate(Effect) as GameObject;
            m_effect.name = m_effect.name.Replace("(Clone)", string.Empty);
            m_effect.transform.parent = Target.transform;
            m_effect.transform.localPosition = Vector3.zero;
            
            m_targetRenderer = new List<Renderer>();

            Renderer targetRenderer = Target.GetComponentInChildren<SkinnedMeshRenderer>();
            if(targetRenderer)
            {
                List<Material> materials = new List<Material>(targetRenderer.sharedMaterials);
                materials.Add(Tint);
                // The tint goes into an extra material slot after the existing ones.
                targetRenderer.sharedMaterials = materials.ToArray();

                m_targetRenderer.Add(targetRenderer);
            }
        }
	}
	
	//-------------------------------------------------
	public override void OnUpdate()
	{
        if (Target)
        {
            // Scaling by frame time makes DamagePerTime a per-second rate: a rate of 10 over a
            // 0.02 second frame deals 0.2.
            Target.TakeDamage(DamagePerTime*Time.deltaTime); 
        }
	}
	
    
	//-------------------------------------------------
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
        // Clear can run through OnDestroy before OnStart has filled the list.
        if (m_targetRenderer == null) { m_targetRenderer = new List<Renderer>(); }

        for (int i = 0; i < m_targetRenderer.Count; i++)
        {
            Renderer targetRenderer = m_targetRenderer[i];
            if (!targetRenderer) { continue; }

            List<Material> materials = new List<Material>(targetRenderer.sharedMaterials);

            for (int j = 0; j < materials.Count; j++)
            {
                // Removes any material whose name contains the tint's name. Decrementing j after
                // RemoveAt stops the next material from being skipped.
                if (materials[j].name.Contains(Tint.name))
                {
                    materials.RemoveAt(j--);
                }
            }
            targetRenderer.sharedMaterials = materials.ToArray();
        }
        m_targetRenderer.Clear();

		if(m_effect)
		{
			Destroy(m_effect);
		}
	}
}
