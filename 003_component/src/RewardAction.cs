/*
 * When run, disables the current room's traps. If the room timer has run out, it runs the chest's
 * complete actions. Otherwise it stops the timer, moves the camera to the chest, pushes nearby
 * characters back and shows the chest. Update then waits for the camera move to finish, restores
 * the camera, ends the transformation when the Ben10 character's Type is not Ben10, hides the HUD
 * and disables itself.
 */
using UnityEngine;

public class RewardAction : GameAction
{
    public Chest RewardChest;
	
	/// <summary>
	/// This is set only on the branch where the timer is still running, so Update does nothing
	/// after the complete-actions branch.
	/// </summary>
	bool m_activated;
    
	// Use this for initialization
	void Start () 
	{
		if (RewardChest == null)
        {
			RewardChest = GetComponentInChildren<Chest>();
        }
    }

    public override void OnAction ()
    {
    	DebugLog (name + "> OnAction");
        application.Game.Trigger.CurrentRoom.DisableTraps();

        if (application.Game.Trigger.IsTimerFinished)
        {
            foreach (GameAction action in RewardChest.CompleteActionList)
            {
                if (action != null)
                {
                    action.Run();
                }
            }
        }
        else
        {
			application.Game.Trigger.StopTimer();

            application.Game.Camera.View.MoveCamera(RewardChest.transform.position, true);
			m_activated = true;
			
			// A character within 2 units of the chest is sent to a point 2 units out along the
			// line from the chest to the character, and input is off for 2 seconds. A character 1
			// unit away therefore moves 1 unit further out.
			if (Vector3.Distance(application.Game.Player.Ben10.transform.position, RewardChest.transform.position) < 2f)
			{
				application.Game.SetInputActive(false);
				Vector3 _direction = (application.Game.Player.Ben10.transform.position - RewardChest.transform.position).normalized;
				application.Game.Player.Ben10.MoveTarget = RewardChest.transform.position + _direction*2f;
				Utils.InvokeLater(2f, () => {
					application.Game.SetInputActive(true);				
					application.Game.Player.Ben10.ResetMoveTarget();	
	        	});	
			}
			
			if (Vector3.Distance(application.Game.Player.Rook.transform.position, RewardChest.transform.position) < 2f)
			{
				application.Game.SetInputActive(false);
				Vector3 _direction = (application.Game.Player.Rook.transform.position - RewardChest.transform.position).normalized;
				application.Game.Player.Rook.MoveTarget = RewardChest.transform.position + _direction*2f;
				Utils.InvokeLater(2f, () => {
					application.Game.SetInputActive(true);				
					application.Game.Player.Rook.ResetMoveTarget();	
	        	});	
			}
			
            RewardChest.gameObject.SetActive(true);
        }
    }
	
	bool usedSecondaryCamera;
	void Update()
	{
		if (!m_activated)
		{
			return;
		}
		
		if (application.Game.Camera.View.IsMovementFinished) 
		{
			application.Game.Camera.View.RestoreCameraBehaviour();
			
			if (application.Game.Player.Ben10.Type != CharacterType.Ben10)
            {
                application.Game.EndTransformation();
            }

            application.UI.Hud.Hide();
			enabled = false;
		}
	}
}
