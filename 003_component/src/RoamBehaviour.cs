/*
 * Makes an agent wander now and then. In state None a random countdown between RoamCheckMinDelay
 * and RoamCheckMaxDelay runs out, and the behaviour calls Join and waits. OnFocus then picks a
 * nearby point and switches to Roam. OnExecute drives the actor there until it is within one unit
 * or TimeOut seconds pass, then sleeps for two seconds. The join-fail, unfocus and sleep-exit
 * hooks, and Compare, each restart the countdown in state None.
 */
using UnityEngine;
using System;

public class RoamBehaviour : AgentBehaviour
{
    public enum StateType
    {
        None,
        Roam,
        Wait,
    }

    public float RoamCheckMinDelay;
    public float RoamCheckMaxDelay;

    public StateType State;
    public float RoamCheckElapsed;
    public Vector3 RoamTarget;
    public float TimeOut;

    private float m_timeoutElapsed;

    public override void OnInitialize()
    {
        State = StateType.None;
        RoamCheckElapsed = UnityEngine.Random.Range(RoamCheckMinDelay,RoamCheckMaxDelay);
    }

    public override void OnFocus()
    {
        State = StateType.Roam;
        Vector3 center = Agent.GetPlayerListCenter();
        Vector3 random_direction = new Vector3(UnityEngine.Random.Range(-1f,1f),0,UnityEngine.Random.Range(-1f,1f));
        random_direction.Normalize();
        
        Transform transform = Agent.transform;
        // Lerp over a random value from 0 to 1, followed by the sign test, is a coin flip: a value
        // of 0.3 gives -0.4 and so -1.
        float front = Mathf.Lerp(-1f, 1f, UnityEngine.Random.value);
        front = front < 0 ? -1f : 1f;
        float side = Mathf.Lerp(-1f, 1f, UnityEngine.Random.value);
        side = side < 0 ? -1f : 1f;
        
        // Something within 5 units ahead sets front to -3, putting the point 6 units behind.
        if (Physics.Raycast(new Ray(transform.position, transform.forward), 5f))
        {
            front = -3f;
        }

        // Example: front 1 and side -1 give a point 2 units ahead and 2 to the left, about 2.83
        // units away.
        RoamTarget = transform.position + (transform.forward * front * 2f) + (transform.right * side * 2f);
        
        m_timeoutElapsed = 0f;
    }

    public override void OnJoinFail()
    {
        RoamCheckElapsed = UnityEngine.Random.Range(RoamCheckMinDelay,RoamCheckMaxDelay);
        State = StateType.None;
    }

    public override void OnUnfocus()
    {
        RoamCheckElapsed = UnityEngine.Random.Range(RoamCheckMinDelay,RoamCheckMaxDelay);
        State = StateType.None;
    }

    public override void OnSleepExit()
    {
        RoamCheckElapsed = UnityEngine.Random.Range(RoamCheckMinDelay,RoamCheckMaxDelay);
        State = StateType.None;
    }

    public override void OnProcess()
    {
        switch(State)
        {
            case StateType.None:
                RoamCheckElapsed -= Time.deltaTime;
                if(RoamCheckElapsed <= 0)
                {
                    State = StateType.Wait;
                    Join();
                }
                break;
            case StateType.Wait:
                
                
                break;
            default:
                break;
        }
    }

    public override void OnExecute()
    {
        switch(State)
        {
            case StateType.Roam:
                Debug.DrawLine(Agent.transform.position,RoamTarget,Color.magenta);
                if (Vector3.Distance(RoamTarget, Agent.transform.position) <= 1f)
                {
                    Sleep(2f);
                }
                else
                {
                    Agent.Actor.MoveTarget = RoamTarget;
                    m_timeoutElapsed += Time.deltaTime;
		            // A point that is not reached within TimeOut seconds still ends in the same
		            // two-second sleep.
		            if(m_timeoutElapsed > TimeOut)
                    {
                        m_timeoutElapsed = 0f;
				        Sleep(2f);
                    }
                }
                break;
            default:
                break;
        }
    }

    public override bool Compare(AgentBehaviour p_behaviour)
	{
		// Reports whether this behaviour was waiting after its Join, and always restarts the
		// countdown.
		bool value = State == StateType.Wait;
		RoamCheckElapsed = UnityEngine.Random.Range(RoamCheckMinDelay,RoamCheckMaxDelay);
		State = StateType.None;
		
		return value;

	}
}
