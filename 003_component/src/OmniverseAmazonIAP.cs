/// <summary>
/// Declares an OmniverseEntity subtype with no members of its own.
/// </summary>
public class OmniverseAmazonIAP : OmniverseEntity
{
}
