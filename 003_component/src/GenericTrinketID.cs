/// <summary>
/// The trinkets either hero can wear; None for no trinket.
/// </summary>
public enum GenericTrinketID
{
	None,
	AutoRessMedal,
	MagnetMedal,
	GoldMagnetMedal
}
