/// <summary>
/// A mission of block 1, done after three credit pick-ups while it is active.
/// </summary>
public class CollectCreditsMission : Mission
{
	public override void Initialize ()
	{
		base.Initialize ();
		Block = 1;
		Total = 3;
	}

	public override void OnGameEvent (AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
		switch(p_event.Type)
		{
			case GameEventType.CollectCredit:
				if (Active)
					Step++;
				break;
		}
	}
}
