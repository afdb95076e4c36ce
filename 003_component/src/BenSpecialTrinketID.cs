/// <summary>
/// Ben's trinkets: one medal per alien; None for no trinket.
/// </summary>
public enum BenSpecialTrinketID
{
	None,
	XLR8Medal,
	FourArmsMedal,
	ArticguanaMedal,
	DiamondheadMedal,
	GravattackMedal,
	FeedbackMedal,
	CannonboltMedal,
	EyeGuyMedal,
	WildvineMedal,
	SpidermonkeyMedal,
	ShocksquatchMedal,
	BloxxMedal,
	ArmodrilloMedal,
	HeatblastMedal,
	KickinHawkMedal,
	RathMedal
}
