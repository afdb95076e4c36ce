/// <summary>
/// The kind of a trap zone, which tells the game controller what it does to whoever enters it.
/// </summary>
public enum ZoneType
{
	Acid,
	Mine,
	Spike,
	Shield
}
