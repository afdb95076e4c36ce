/// <summary>
/// Rook's proto tools (weapons); None for no tool.
/// </summary>
public enum ProtoToolType
{
	None,
	Whip,
	Pistol,
	NetCaster,
	Sword,
	PowerGlove,
	Bow,
	DualPistol,
	DualSword,
	ProtoShield,
	Shotgun
}
