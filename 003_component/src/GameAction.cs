/*
 * Base class for actions. Run calls OnPreAction, OnAction and OnPostAction in that order, but only
 * after Activate, which Awake calls when AutoActivate is set.
 */
using UnityEngine;

public class GameAction : OmniverseEntity 
{	
    bool m_isActivated;

	public bool AutoActivate = true;

    void Awake()
    {
        if (AutoActivate)
        {
            Activate();
        }
    }

    public virtual void OnActivate()
    {
    }

    public virtual void OnPreAction()
    {
    }

    public virtual void OnAction()
    {
    }

    public virtual void OnPostAction()
    {
    }

    public void Activate()
    {
        m_isActivated = true;
        OnActivate();
    }

	public void Run()
	{
        // Calling Run before Activate does nothing.
        if (!m_isActivated)
        {
            return;
        }
		
        OnPreAction();
        OnAction();
        OnPostAction();
	}
}
