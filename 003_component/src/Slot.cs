using System;

/// <summary>
/// A slot of the deck, saved with the profile. A slot is Locked until the player reaches its
/// unlock level, then Available to buy at its price; a bought slot is Empty until a card fills
/// it.
/// </summary>
[Serializable]
public class Slot
{
	public enum States
	{
		Locked,
		Available,
		Empty,
		Filled
	}

	public States State;
	public OmniverseProfileController.Money Price = new OmniverseProfileController.Money();
	public int UnlockLevel;
}
