/*
 * Base for timed effects that one character applies to another. Activate filters by target mode
 * and chance, then calls OnStart. Each Update call runs OnUpdate and counts time in Duration-long
 * steps, calling OnStep for each. After Repeat steps it marks the buff complete and calls
 * OnComplete, and subclasses override these hooks.
 */
using UnityEngine;

public class GameBuff : ScriptableObject
{
    //-------------------------------------------------
    public enum Mode
    {
        Self = 1,
        Target = 2,
        Both = 3,
    }
    
    //-------------------------------------------------
    public CharacterActor Owner;
    public CharacterActor Target;

    public float Duration;
    public int Repeat;
    public float Chance;

    public bool IsComplete;

    private float m_elapsed;

    public Mode TargetMode = Mode.Target;
    
    //-------------------------------------------------
    public void Activate()
    {
        if(TargetMode == Mode.Self && Owner != Target)
        {
            IsComplete = true;
            return;
        }
        
        if(TargetMode == Mode.Target && Owner == Target)
        {
            IsComplete = true;
            return;
        }
        
        // Random.value lies between 0 and 1, so Chance 1 always passes and Chance 0.25 passes
        // about a quarter of the time. A failed roll completes the buff without calling OnStart.
        if(Random.value > Chance)
        {
            IsComplete = true;
            return;
        }
        
        IsComplete = false;
        m_elapsed = 0f;
        OnStart();
    }
    
    //-------------------------------------------------
    public void Update()
    {
        if(IsComplete)
        {
            return;
        }
        OnUpdate();

        m_elapsed += Time.deltaTime;
        if(m_elapsed >= Duration)
        {
            // Keeps the overshoot for the next step, and at most one step counts per call.
            // Duration 1 with Repeat 3 completes after about three seconds, and Repeat 0 still
            // completes at the first step.
            m_elapsed -= Duration;
            OnStep();
            
            Repeat--;
            if(Repeat <= 0)
            {
                IsComplete = true;
            }
        }

        if(IsComplete)
        {
            OnComplete();
        }
    }
    
    //-------------------------------------------------
    public virtual void OnStart()
	{
		
	}
	
	public virtual void OnUpdate()
	{
		
	}
	
	public virtual void OnStep()
	{
		
	}
	
	public virtual void OnComplete()
	{
		
	}
	
	public virtual void OnDestroy()
	{
		
	}
}
