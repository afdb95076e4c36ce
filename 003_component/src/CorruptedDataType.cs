/// <summary>
/// The family of corrupted data that a card belongs to and that research spends; the profile keeps
/// the counts by these numbers.
/// </summary>
public enum CorruptedDataType
{
	Gold,
	Silver,
	Bronze
}
