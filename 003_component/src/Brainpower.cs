/*
 * Badge achievement with a total of 30 steps; each BeatPuzzle event adds one step, and other
 * events are ignored.
 */
using System;

public class Brainpower : GameAchievement
{
	public override void Initialize ()
	{
		base.Initialize ();
		Total = 30;
		IsBadge = true;
		Order = 21;
	}

	public override void OnGameEvent (AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
		switch(p_event.Type)
		{
			case GameEventType.BeatPuzzle:
				Step++;
				break;
		}
	}
}
