/*
 * Achievement with a total of one step, advanced each time a KillBoss event reports the AntQueen
 * character; other events are ignored.
 */
using System;

public class AntKiller : GameAchievement
{
	public override void Initialize ()
	{
		base.Initialize ();
		Total = 1;
		IsBadge = false;
		Order = 3;
	}

	public override void OnGameEvent (AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
		switch(p_event.Type)
		{
			case GameEventType.KillBoss:
				if (p_event.Character == CharacterType.AntQueen)
					Step++;
				break;
		}
	}
}
