/// <summary>
/// Rook's trinkets: one medal per proto tool; None for no trinket.
/// </summary>
public enum RookSpecialTrinketID
{
	None,
	WhipMedal,
	PistolMedal,
	NetCasterMedal,
	PowerSwordMedal,
	PowerGloveMedal,
	BowMedal,
	DualPistolMedal,
	DualSwordMedal,
	ProtoShieldMedal,
	ShotgunMedal
}
