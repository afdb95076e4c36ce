/// <summary>
/// A piece of corrupted data of a family, dropped as loot. Collected, it goes to the profile, where
/// it can be researched into a card of that family that the player lacks.
/// </summary>
public class CorruptedDataItem : GameItem
{
	#region Variables
	public CorruptedDataType Family;
	#endregion

	#region Methods
	/// <summary>
	/// True while the player holds fewer pieces of the family than there are cards of it left to
	/// research, so that one more piece can still become a card.
	/// </summary>
	public bool IsPossible()
	{
		OmniverseProfileController profile = application.Controller.Profile;
		return profile.Data.GetCorruptedData(Family) < profile.GetUniqueRemainingCards(Family).Count;
	}

	protected override void Collect(int p_amount = 1, bool p_magnet = false)
	{
		if (!p_magnet)
			application.Game.Player.Focus.IsCollecting();
		application.Game.Environment.Effect.PickCredit(transform.position);
		application.Controller.Profile.Data.AddToCorruptedData(Family, p_amount);
		application.Controller.Achievement.Notify(GameEventType.CollectCorruptedData);
		Destroy(gameObject);
	}
	#endregion
}
