/// <summary>
/// A character's attack: the default one, melee and range, and the special attacks that attack
/// cards and attack slots carry (the profile keeps card counts by these numbers).
/// </summary>
public enum AttackType
{
	Default,
	Melee,
	Range,
	SpecialA1,
	SpecialA2,
	SpecialA3,
	SpecialB1,
	SpecialB2,
	SpecialB3
}
