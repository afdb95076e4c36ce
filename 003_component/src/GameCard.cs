using UnityEngine;

/// <summary>
/// A card of the catalogue (an asset): its category, sprite, prices, research time, the player
/// level that unlocks it and its corrupted data family. A blocked card is corrupted and must be
/// researched before it can be bought with credits.
/// </summary>
public class GameCard : ScriptableObject
{
	public GameCardType Category;
	public string Sprite;
	public OmniverseProfileController.Money Price = new OmniverseProfileController.Money();
	public OmniverseProfileController.Money SalePrice = new OmniverseProfileController.Money();
	public int ResearchTime;
	public int UnlockingLevel;
	public bool Blocked;
	public bool ComingSoon;
	public CorruptedDataType CorruptedDataFamily;
}
