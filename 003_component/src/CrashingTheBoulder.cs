/*
 * Achievement with a total of one step, advanced each time a KillBoss event names the Crabdozer
 * character; other event types do nothing.
 */
using System;

public class CrashingTheBoulder : GameAchievement
{
	public override void Initialize ()
	{
		base.Initialize ();
		Total = 1;
		IsBadge = false;
		Order = 4;
	}

	public override void OnGameEvent (AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
		switch(p_event.Type)
		{
			case GameEventType.KillBoss:
				if (p_event.Character == CharacterType.Crabdozer)
					Step++;
				break;
		}
	}
}
