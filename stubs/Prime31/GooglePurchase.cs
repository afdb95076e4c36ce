// Stand-in for the Prime31 Google in-app billing plug-in's GooglePurchase, written for this port:
// one purchase of a product, as the billing service reports it.
public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string developerPayload;

	public override string ToString()
	{
		return string.Format("<GooglePurchase> orderId: {0}, productId: {1}, developerPayload: {2}", orderId, productId, developerPayload);
	}
}
