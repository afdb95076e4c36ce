/// <summary>
/// The outcome of a store purchase, as the purchase controller reports it.
/// </summary>
public enum StoreKitEvent
{
	PurchaseSuccessful,
	PurchaseCancelled,
	PurchaseFailed
}
