using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs its enter actions when the game switches into GameMode and its leave actions when the game
/// switches out of it, but only after SetReady.
/// </summary>
public class GameModeTrigger : GameTrigger 
{
	public GameModes GameMode;
	public List<GameAction> EnterModeActionList;
	public List<GameAction> LeaveModeActionList;
	public GameObject ActivatePiece;
	public bool Ready;
	public float Timer;

	bool m_activated;

	protected override void OnActivate()
	{
		if (!Ready) 
		{
			return;			
		}		

		// An activation while inactive is the enter; an activation while active runs the leave
		// actions and resets m_activated.
		if (!m_activated)
		{
			m_activated = true;
			foreach(GameAction action in EnterModeActionList)
			{
				action.Run();
			}	

			if (ActivatePiece != null)
			{
				ActivatePiece.SetActive(true);
			}		

            // Puzzle mode never runs the timer, and neither does a Timer of zero or less.
            if (GameMode != GameModes.Puzzle && Timer > 0)
			{
                application.Game.Trigger.StartTimer();
			}				
		}
		else
		{			
			m_activated = false;
			foreach(GameAction action in LeaveModeActionList)
			{
				action.Run();
			}			
		}
	}

	public override void Clear ()
	{
		EnterModeActionList.Clear();
		LeaveModeActionList.Clear();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!Ready) 
		{
			return;			
		}

		if ((application.Game.GameMode == GameMode) && !m_activated)
		{
			Activate();
		}

		// Leave actions run once when the mode differs, since the leave resets m_activated.
		if (application.Game.GameMode != GameMode && m_activated)  
		{
			Activate();
		}
	}

    /// <summary>
    /// Loads the timer onto the shared display before entry; StartTimer only runs later, in
    /// OnActivate.
    /// </summary>
    public void SetReady()
    {
        Ready = true;
        if (GameMode != GameModes.Puzzle && Timer > 0)
        {
            application.Game.Trigger.SetTimer(Timer);
            application.Game.Trigger.ShowTimer();
        }
    }
}
