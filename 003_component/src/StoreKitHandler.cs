/// <summary>
/// Empty handler of the iOS store's events; the purchase controller only holds a reference to one.
/// </summary>
public class StoreKitHandler : OmniverseEntity
{
}
