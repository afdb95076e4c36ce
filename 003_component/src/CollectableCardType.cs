/// <summary>
/// The kind of a collectable card. No value is used yet.
/// </summary>
public enum CollectableCardType
{
}
