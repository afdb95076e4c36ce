/// <summary>
/// A mission of block 1, done after a puzzle beaten while it is active.
/// </summary>
public class BeatPuzzleMission : Mission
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
			case GameEventType.BeatPuzzle:
				if (Active)
					Step++;
				break;
		}
	}
}
