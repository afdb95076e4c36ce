/// <summary>
/// A special attack of one hero, bought as a pack of Quantity cards.
/// </summary>
public class AttackCard : GameCard
{
	public AttackType Type;
	public CharacterType Player;
	public int Quantity;
}
