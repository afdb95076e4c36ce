/// <summary>
/// A card whose kind is given by a CharacterType value.
/// </summary>
public class AlienCard : GameCard {
    public CharacterType Type;
    public WorldID WorldGroup;
}
