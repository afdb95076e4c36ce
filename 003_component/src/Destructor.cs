/*
 * Badge achievement with a total of 10000 steps, one added for every DestroyDestructable event and
 * none for any other event.
 */
using System;

public class Destructor : GameAchievement
{
	public override void Initialize ()
	{
		base.Initialize ();
		Total = 10000;
		IsBadge = true;
		Order = 22;
	}

	public override void OnGameEvent (AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
		switch(p_event.Type)
		{
			case GameEventType.DestroyDestructable:
				Step++;
				break;
		}
	}
}
