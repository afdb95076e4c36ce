/// <summary>
/// The level's surroundings under the GameView; its Effect plays the effects and sounds of the
/// game.
/// </summary>
public class EnvironmentView : OmniverseEntity
{
	#region Variables
	public EffectView Effect;
	#endregion

	#region Behaviour Methods
	private void Awake()
	{
		if (Effect == null)
		{
			Effect = GetComponentInChildren<EffectView>();
		}
	}
	#endregion
}
