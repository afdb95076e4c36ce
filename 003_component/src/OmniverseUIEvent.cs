/// <summary>
/// The events that the game's UI objects dispatch.
/// </summary>
public enum OmniverseUIEvent
{
	Select,
	DeckCardSelect,
	InventoryCardSelect,
	CloseModal,
	PurchaseSuccess,
	LevelItemSelect,
	HUDItemSelect
}
