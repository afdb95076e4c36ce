using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton purchase front end; every purchase, price request and store event here goes through
/// the Google component, and only the Android id list is ever sent.
/// </summary>
public class OmniversePurchaseController : OmniverseEntity
{
	public string[] Ids_iOS;
	public string[] Ids_Android;
	public string[] Ids_Amazon;

    OmniverseStoreKit m_omniverseStoreKit;
    StoreKitHandler m_handler;

    OmniverseGoogleIAB m_omniverseGoogleIAB;
    OmniverseAmazonIAP m_omniverseAmazonIAP;

	private static OmniversePurchaseController m_Instance;

	/// <summary>
	/// Static, so the price table is shared by every instance and lives across scene loads.
	/// </summary>
	public static Dictionary<string, string> Prices = new Dictionary<string, string>();
	public System.Action<StoreKitEvent, string> EventStore;

	private bool m_isPurchasing = false;
	public bool IsPurchasing { get { return this.m_isPurchasing; } }

	private string m_currentProduct;


    #region Unity functions
	public static OmniversePurchaseController Instance
	{
		get
		{
			// A scene copy is reused before a new persistent object is made, so a controller
			// placed in the scene wins over the created one.
			if(OmniversePurchaseController.m_Instance == null)
			{
				//Search if object is already on Scene
				OmniversePurchaseController.m_Instance = (OmniversePurchaseController)FindObjectOfType(typeof(OmniversePurchaseController));
				//If object does not exist, create it, and make it persistent
				if(OmniversePurchaseController.m_Instance == null)
				{
					GameObject gameObject = new GameObject("_OmniversePurchaseController");
					DontDestroyOnLoad(gameObject);
					OmniversePurchaseController.m_Instance = gameObject.AddComponent<OmniversePurchaseController>();
				}
			}
			return OmniversePurchaseController.m_Instance;
		}
	}

    void Awake()
    {	
		Initialize();
    }

    #endregion
	
	public void Initialize()
	{
        this.m_omniverseGoogleIAB = GetComponent<OmniverseGoogleIAB>();

		// The retry loop depends on Prices being filled elsewhere; if it stays empty the request
		// repeats every second forever.
		StartCoroutine(CheckPricesCR());

		this.m_isPurchasing = false;
    }
	
	/// <summary>
	/// Requests the product data every second until prices are known
	/// </summary>
	private IEnumerator CheckPricesCR()
	{
		while(Prices.Count == 0) 
		{
			this.RequestProductData();
			yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// Looks up the known price of a product
	/// </summary>
	/// <returns>price for product</returns>
	/// <param name="p_sku">product id</param>
	public static string GetPriceForProduct(string p_sku)
	{
		// Returns null for an unknown sku or before prices have arrived, so callers must handle
		// null.
		if(Prices.ContainsKey(p_sku))
			return Prices[p_sku];
		else 
			return null;
	}
    
    public void RequestProductData()
	{
		m_omniverseGoogleIAB.RequestProductData(this.Ids_Android);
	}
	
	public void Buy(string p_productID, int p_quantity = 1)
    {
		// Only one purchase at a time; a second Buy while this flag is set is dropped silently. The
		// flag is set before the store is called, since its answer (which clears it) may come at once.
		if(this.m_isPurchasing) return;
		this.m_isPurchasing = true;

		this.m_currentProduct = p_productID;
        Debug.Log("Buying: " + p_productID + " Quantity: " + p_quantity);
        
		// Quantity is only logged; the store call takes no quantity.
		m_omniverseGoogleIAB.Buy(p_productID, null);

		BangoManager.Instance.SendClickEvent("Home", "Restore Purchases");
    }

    public void RestorePurchases()
    {
        
    }

    #region events

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
	
    public void productListRequestFailed(string error)
    {
        Debug.Log("Couldnt get product list");
    }
	

	public void purchaseFailed(string error)
	{
		this.m_isPurchasing = false;
		
		Debug.Log("FAILED because of " + error);
		
		if(EventStore != null)
			EventStore(StoreKitEvent.PurchaseFailed, error);
	}
	
	public void purchaseCancelled(string error)
    {
		this.m_isPurchasing = false;
		
		if(EventStore != null)
			EventStore(StoreKitEvent.PurchaseCancelled, error);
	}
	
    public void purchaseSuccessful(GooglePurchase transaction)
    {
    	this.m_isPurchasing = false;

		Debug.Log("TRANSACTION: " + transaction.ToString());

		// Product data is requested again after a successful purchase, before listeners hear of
		// it.
		m_omniverseGoogleIAB.RequestProductData(this.Ids_Android);

		if(EventStore != null)
			EventStore(StoreKitEvent.PurchaseSuccessful, transaction.productId);
	}
	
    public void restoreTransactionsFailed(string error)
    {
    }

	public void restoreTransactionsFinished()
	{
	}

	#endregion
}
