/// <summary>
/// A mission of block 1, done after a gem pick-up while it is active.
/// </summary>
public class CollectGemMission : Mission
{
	public override void Initialize ()
	{
		base.Initialize ();
		Block = 1;
		Total = 1;
	}

	public override void OnGameEvent (AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
		switch(p_event.Type)
		{
			case GameEventType.CollectGem:
				if (Active)
					Step++;
				break;
		}
	}
}
