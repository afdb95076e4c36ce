// Stand-in for the Prime31 Google in-app billing plug-in's GoogleIAB, written for this port. There
// is no store here: billing answers unpaid. A product list request fails and a purchase fails, each
// through GoogleIABManager's events, unless a test's own call to SetUp has put products on sale.
// Then the store lists them, sells them (a purchase is owned until consumed) and consumes them;
// after CancelPurchases(true) the user cancels each purchase instead. A set-up lasts until the
// engine is reset.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	const string UNAVAILABLE = "Billing service unavailable";
	const string CANCELLED = "User cancelled the purchase";

	static ScriptableObject s_session;
	static List<GoogleSkuInfo> s_products;
	static bool s_cancels;
	static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();
	static int s_orders;

	/// <summary>
	/// The products on sale, or null when billing is not set up.
	/// </summary>
	static List<GoogleSkuInfo> products
	{
		get { return s_session != null ? s_products : null; }
	}

	/// <summary>
	/// Asks for the products with the given ids and the purchases owned.
	/// </summary>
	public static void queryInventory(string[] p_skus)
	{
		if (products == null)
		{
			GoogleIABManager.QueryInventory(null, null, UNAVAILABLE);
			return;
		}
		List<GoogleSkuInfo> __found = products.FindAll(__sku => System.Array.IndexOf(p_skus, __sku.productId) >= 0);
		GoogleIABManager.QueryInventory(new List<GooglePurchase>(s_owned), __found, null);
	}

	public static void purchaseProduct(string p_sku, string p_developerPayload)
	{
		if (products == null)
		{
			GoogleIABManager.Purchase(null, UNAVAILABLE);
			return;
		}
		if (!products.Exists(__sku => __sku.productId == p_sku) || s_owned.Exists(__owned => __owned.productId == p_sku))
		{
			GoogleIABManager.Purchase(null, "Item unavailable or already owned: " + p_sku);
			return;
		}
		if (s_cancels)
		{
			GoogleIABManager.Purchase(null, CANCELLED);
			return;
		}
		s_orders++;
		GooglePurchase __purchase = new GooglePurchase { orderId = "order." + s_orders, productId = p_sku, developerPayload = p_developerPayload };
		s_owned.Add(__purchase);
		GoogleIABManager.Purchase(__purchase, null);
	}

	public static void consumeProduct(string p_sku)
	{
		GooglePurchase __purchase = products != null ? s_owned.Find(__owned => __owned.productId == p_sku) : null;
		if (__purchase == null)
		{
			GoogleIABManager.Consume(null, "Item not owned: " + p_sku);
			return;
		}
		s_owned.Remove(__purchase);
		GoogleIABManager.Consume(__purchase, null);
	}

	#region Stand-in control
	/// <summary>
	/// Opens the store with these products on sale, none owned, until the engine is reset.
	/// </summary>
	public static void SetUp(params GoogleSkuInfo[] p_products)
	{
		s_session = ScriptableObject.CreateInstance<ScriptableObject>();
		s_products = new List<GoogleSkuInfo>(p_products);
		s_owned.Clear();
		s_cancels = false;
	}

	/// <summary>
	/// From now on the user cancels (true) or goes through with (false) each purchase of a set-up
	/// store.
	/// </summary>
	public static void CancelPurchases(bool p_cancel)
	{
		s_cancels = p_cancel;
	}
	#endregion
}
