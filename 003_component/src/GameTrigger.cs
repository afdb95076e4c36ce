/*
 * Base class for triggers. Activate calls the OnActivate hook only while the component is enabled,
 * so Enable and Disable control whether it fires.
 */
using UnityEngine;

public class GameTrigger : OmniverseEntity 
{	
	public void Activate()
	{
        if (enabled)
        {
            OnActivate();   
        }        
	}

    protected virtual void OnActivate()
    {
    }

    public virtual void Enable()
    {
        enabled = true;
    }

    public virtual void Disable()
    {
        enabled = false;
    }

    public virtual void Clear()
    {

    }
}
