// Stand-in for the Prime31 Google in-app billing plug-in's GoogleIABManager, written for this port:
// the events through which the billing service answers the calls made on GoogleIAB. A handler of a
// destroyed object is dropped before an event is raised: an engine reset ends the game's run, and
// with it the components that listened.
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void QueryInventory(List<GooglePurchase> p_purchases, List<GoogleSkuInfo> p_skus, string p_error)
	{
		queryInventorySucceededEvent = Live(queryInventorySucceededEvent);
		queryInventoryFailedEvent = Live(queryInventoryFailedEvent);
		if (p_error == null && queryInventorySucceededEvent != null) queryInventorySucceededEvent(p_purchases, p_skus);
		if (p_error != null && queryInventoryFailedEvent != null) queryInventoryFailedEvent(p_error);
	}

	internal static void Purchase(GooglePurchase p_purchase, string p_error)
	{
		purchaseSucceededEvent = Live(purchaseSucceededEvent);
		purchaseFailedEvent = Live(purchaseFailedEvent);
		if (p_error == null && purchaseSucceededEvent != null) purchaseSucceededEvent(p_purchase);
		if (p_error != null && purchaseFailedEvent != null) purchaseFailedEvent(p_error);
	}

	internal static void Consume(GooglePurchase p_purchase, string p_error)
	{
		consumePurchaseSucceededEvent = Live(consumePurchaseSucceededEvent);
		consumePurchaseFailedEvent = Live(consumePurchaseFailedEvent);
		if (p_error == null && consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p_purchase);
		if (p_error != null && consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(p_error);
	}

	/// <summary>
	/// The handlers of p_event, less those whose object has been destroyed.
	/// </summary>
	static T Live<T>(T p_event) where T : Delegate
	{
		if (p_event == null) return null;
		Delegate __live = null;
		foreach (Delegate __handler in p_event.GetInvocationList())
		{
			UnityEngine.Object __target = __handler.Target as UnityEngine.Object;
			if (__handler.Target is UnityEngine.Object && __target == null) continue;
			__live = Delegate.Combine(__live, __handler);
		}
		return (T)__live;
	}
}
