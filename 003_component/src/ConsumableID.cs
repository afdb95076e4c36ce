/// <summary>
/// A consumable; the profile keeps its counts by these numbers.
/// </summary>
public enum ConsumableID
{
	Hp50,
	Hp100,
	Mp50,
	Mp100,
	Revive
}
