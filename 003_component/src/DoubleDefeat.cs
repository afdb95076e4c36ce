/*
 * Achievement with a total of one step, advanced when a KillBoss event names Rhomboid or Octagon
 * while the profile's KilledOctagonAndRhomboid flag is already true at the moment the event
 * arrives.
 */
using System;

public class DoubleDefeat : GameAchievement
{
	public override void Initialize ()
	{
		base.Initialize ();
		Total = 1;
		IsBadge = false;
		Order = 5;
	}

	public override void OnGameEvent (AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
		switch(p_event.Type)
		{
			case GameEventType.KillBoss:
				if (p_event.Character == CharacterType.Rhomboid || p_event.Character == CharacterType.Octagon)
				{
					if (application.Controller.Profile.Data.KilledOctagonAndRhomboid)
						Step++;
				}
				break;
		}
	}
}
