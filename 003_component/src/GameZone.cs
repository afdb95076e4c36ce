using UnityEngine;

/// <summary>
/// A trap or hazard: a trigger that tells the game controller when a hero enters it, stays in it
/// and leaves it; the controller does what the zone's Type calls for to the Target, the hero
/// concerned. A disabled zone does nothing.
/// </summary>
public class GameZone : OmniverseEntity
{
	#region Variables
	public ZoneType Type;

	/// <summary>
	/// The character the zone belongs to, if any; its attacks set what the zone deals.
	/// </summary>
	public CharacterActor Owner;

	/// <summary>
	/// The hero the zone is acting on.
	/// </summary>
	[System.NonSerialized]
	public CharacterActor Target;
	#endregion

	#region Methods
	/// <summary>
	/// Takes the hero that p_collider belongs to as the Target; false for anything else.
	/// </summary>
	private bool Take(Collider p_collider)
	{
		PlayerActor hero = p_collider.GetComponent<PlayerActor>();
		if (!enabled || hero == null || hero == Owner) return false;

		Target = hero;
		return true;
	}
	#endregion

	#region Behaviour Methods
	protected virtual void OnTriggerEnter(Collider p_collider)
	{
		if (Take(p_collider)) application.Controller.Game.OnZoneEnter(this);
	}

	protected virtual void OnTriggerStay(Collider p_collider)
	{
		if (Take(p_collider)) application.Controller.Game.OnZoneStay(this);
	}

	protected virtual void OnTriggerExit(Collider p_collider)
	{
		if (Take(p_collider)) application.Controller.Game.OnZoneExit(this);
	}
	#endregion
}
