/// <summary>
/// What a consumable card restores or gives: health, mana, a revive (Variant) or a boost buff.
/// </summary>
public enum ConsumableCardType
{
	Health,
	Mana,
	Variant,
	Boost
}
