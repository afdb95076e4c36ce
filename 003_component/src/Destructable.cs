/// <summary>
/// Something in the level that breaks at one hit: breaking it counts for the achievements, drops
/// the loot it holds, if any, and removes it.
/// </summary>
public class Destructable : OmniverseEntity
{
	#region Variables
	private bool m_broken;
	#endregion

	#region Methods
	public void Break()
	{
		if (m_broken) return;
		m_broken = true;

		application.Controller.Achievement.Notify(GameEventType.DestroyDestructable);

		GameLoot loot = GetComponentInChildren<GameLoot>();
		if (loot != null)
		{
			loot.Generate();
		}

		Destroy();
	}
	#endregion
}
