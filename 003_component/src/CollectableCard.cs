/// <summary>
/// A card whose kind is given by a CollectableCardType value.
/// </summary>
public class CollectableCard : GameCard {
    public CollectableCardType Type;
}
