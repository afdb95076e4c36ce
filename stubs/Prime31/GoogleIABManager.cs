// Stand-in for the Prime31 Google in-app billing plug-in's GoogleIABManager, written for this port:
// the events through which the billing service answers the calls made on GoogleIAB.
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported(bool p_supported, string p_error)
	{
		if (p_supported && billingSupportedEvent != null) billingSupportedEvent();
		if (!p_supported && billingNotSupportedEvent != null) billingNotSupportedEvent(p_error);
	}

	internal static void QueryInventory(List<GooglePurchase> p_purchases, List<GoogleSkuInfo> p_skus, string p_error)
	{
		if (p_error == null && queryInventorySucceededEvent != null) queryInventorySucceededEvent(p_purchases, p_skus);
		if (p_error != null && queryInventoryFailedEvent != null) queryInventoryFailedEvent(p_error);
	}

	internal static void Purchase(GooglePurchase p_purchase, string p_error)
	{
		if (p_error == null && purchaseSucceededEvent != null) purchaseSucceededEvent(p_purchase);
		if (p_error != null && purchaseFailedEvent != null) purchaseFailedEvent(p_error);
	}

	internal static void Consume(GooglePurchase p_purchase, string p_error)
	{
		if (p_error == null && consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p_purchase);
		if (p_error != null && consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(p_error);
	}
}
