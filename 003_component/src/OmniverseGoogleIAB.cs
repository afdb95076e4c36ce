using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Google Play billing for the purchase controller on the same object. The prices of the products
/// asked for go into OmniversePurchaseController.Prices; a purchase is consumed at once (gems can
/// be bought again) and only then reported as successful. Failures are reported to the
/// controller, a purchase the user cancelled as cancelled.
/// </summary>
public class OmniverseGoogleIAB : OmniverseEntity
{
	private OmniversePurchaseController m_controller
	{
		get { return GetComponent<OmniversePurchaseController>(); }
	}

	#region Unity functions
	private void OnEnable()
	{
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailed;
	}

	private void OnDisable()
	{
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
	}
	#endregion

	public void RequestProductData(string[] p_skus)
	{
		GoogleIAB.queryInventory(p_skus);
	}

	public void Buy(string p_sku, string p_payload)
	{
		GoogleIAB.purchaseProduct(p_sku, p_payload);
	}

	#region events
	private void QueryInventorySucceeded(List<GooglePurchase> p_purchases, List<GoogleSkuInfo> p_skus)
	{
		foreach (GoogleSkuInfo sku in p_skus)
		{
			OmniversePurchaseController.Prices[sku.productId] = sku.price;
		}
	}

	private void QueryInventoryFailed(string p_error)
	{
		m_controller.productListRequestFailed(p_error);
	}

	private void PurchaseSucceeded(GooglePurchase p_purchase)
	{
		GoogleIAB.consumeProduct(p_purchase.productId);
	}

	private void PurchaseFailed(string p_error)
	{
		if (p_error.ToLower().Contains("cancel"))
		{
			m_controller.purchaseCancelled(p_error);
		}
		else
		{
			m_controller.purchaseFailed(p_error);
		}
	}

	private void ConsumeSucceeded(GooglePurchase p_purchase)
	{
		m_controller.purchaseSuccessful(p_purchase);
	}

	private void ConsumeFailed(string p_error)
	{
		m_controller.purchaseFailed(p_error);
	}
	#endregion
}
