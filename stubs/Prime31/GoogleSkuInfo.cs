// Stand-in for the Prime31 Google in-app billing plug-in's GoogleSkuInfo, written for this port:
// a product on sale, with its price as the store shows it.
public class GoogleSkuInfo
{
	public string productId;
	public string price;

	public GoogleSkuInfo(string p_productId, string p_price)
	{
		productId = p_productId;
		price = p_price;
	}

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, price: {1}", productId, price);
	}
}
