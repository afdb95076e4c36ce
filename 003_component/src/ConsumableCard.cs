/// <summary>
/// A consumable, bought as a pack of Quantity cards; a Boost consumable gives its Buff to both
/// heroes.
/// </summary>
public class ConsumableCard : GameCard
{
	public ConsumableCardType Type;
	public ConsumableID ID;
	public int Quantity;
	public GameBuff Buff;
}
