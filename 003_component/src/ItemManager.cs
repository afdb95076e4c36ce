/// <summary>
/// The "no trinket" value of each trinket family, under the names the shop compares the
/// profile's current trinkets with.
/// </summary>
public static class ItemManager
{
	public static class BenSpecialID
	{
		public const BenSpecialTrinketID None = BenSpecialTrinketID.None;
	}

	public static class RookSpecialID
	{
		public const RookSpecialTrinketID None = RookSpecialTrinketID.None;
	}

	public static class GenericID
	{
		public const GenericTrinketID None = GenericTrinketID.None;
	}
}
