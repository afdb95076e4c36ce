/// <summary>
/// The category of a game card.
/// </summary>
public enum GameCardType
{
	Attack,
	AlienForm,
	ProtoTool,
	Consumable,
	Booster,
	Trinket,
	Collectable,
	/// <summary>
	/// Another name of AlienForm: the alien slots are asked for with AlienForm and their prompt
	/// tests Alien.
	/// </summary>
	Alien = AlienForm
}
