/*
 * Tracks in-app purchases through one static front end backed by a single Android-specific
 * component. Init must be called first. It creates that component, builds a table of known SKUs
 * that all start as not purchased, hooks the plugin callbacks and then starts the plugin.
 * Purchase, consume and restore calls are refused with a false result until a connection event
 * sets IsConnected. Each request stores its caller's callback, and the protected C_ methods
 * invoked by the plugin layer update the table and report back through it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CALVAVEX_IAP : MonoBehaviour 
{
	#region Private Fields
	
	/// <summary>
	/// Each operation has a single callback slot, so a second request of the same kind replaces the
	/// first caller's callback before the first one is answered.
	/// </summary>
	private Action<bool> onConnectionResult;
	private Action<bool> onPurchaseResult;
	private Action<bool> onConsumeResult;
	private Action<bool> onRestorePurchasesResult;
	
	#endregion	
	
	#region Public Fields
	
	/// <summary>
	/// Set true once Init reaches the plugin start, even if the store has not connected yet.
	/// </summary>
	public static bool IsInitialised
	{
		get; 
		private set;
	}
	
	/// <summary>
	/// Only C_ConnectionSuccessful sets this true. Init resets it to false, so calling Init again
	/// disconnects until the next success.
	/// </summary>
	public static bool IsConnected
	{
		get; 
		private set;
	}
	
	#endregion
	
	#region Static Fields

	protected static CALVAVEX_IAP Instance;
	/// <summary>
	/// Maps each SKU given to Init to whether a purchase of it has succeeded in this session. Init
	/// clears it on every call.
	/// </summary>
	protected static Dictionary<string, bool> purchases;
	
	#endregion
	
	#region Static Public Methods
	
	public static void Init(string ID, string[] productSKUs, Action<bool> connectionResults = null)
	{
		if (Instance == null)
		{
			Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_IAP_Android>();
		}

		// The connection state and SKU table are reset before the instance check, so a failed Init
		// also leaves no SKUs and no connection.
		IsConnected = false;
		Instance.onConnectionResult = connectionResults;

		if (purchases == null)
			purchases = new Dictionary<string, bool>();
		else
			purchases.Clear();
		
		if (Instance == null)
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
				Debug.Log("CALVAVEX IAP: Instantiation failed");
			if (connectionResults != null)
				connectionResults(false);
			IsInitialised = false;
			return;
		}
		
		if (productSKUs == null || productSKUs.Length == 0)
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Errors)
				Debug.Log("CALVAVEX IAP: Initialisation Warning - Product SKUs have not been defined.\nWill not be able to make purchases");
		}
		else
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log ("CALVAVEX IAP: Initialisation - " + productSKUs.Length + " product SKUs defined");
			for (int i = 0; i < productSKUs.Length; i++)
			{
				// Duplicates are skipped after the first. For example, {"a","b","a"} yields two
				// entries, a and b, both false, and logs one warning.
				if (purchases.ContainsKey(productSKUs[i]))
				{
					if (CALVAVEXWrappersCore.LogLevel > LogLevel.Errors)
						Debug.Log ("CALVAVEX IAP: Initialisation Warning - A product SKU has been referenced more than once\nThe duplicate will be ignored");
					continue;
				}
				
				if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
					Debug.Log ("CALVAVEX IAP: Initialisation - Product SKU added: " + productSKUs[i]);
				purchases.Add(productSKUs[i], false);
			}
		}
		// Callbacks are hooked before the plugin starts so that a connection result raised during
		// L_Initialise is not missed.
		Instance.L_SetUpCallbacks();
		Instance.L_Initialise(ID);			
		
		IsInitialised = true;
	}
	
	#endregion
	
	/// <summary>
	/// Returns the SKU keys in the dictionary's enumeration order; the array length equals the
	/// number of distinct SKUs.
	/// </summary>
	protected string[] GetProducts()
	{
		string[] toReturn = new string[purchases.Count];
		int index = 0;
		foreach (KeyValuePair<string, bool> product in purchases)
		{
			toReturn[index++] = product.Key;
		}
		return toReturn;
	}
	
	#region Public Methods
	
	/// <summary>
	/// An SKU not given to Init returns false, the same as an unpurchased one; only the log tells
	/// them apart.
	/// </summary>
	public static bool IsProductPurchased(string sku)
	{
		if (purchases.ContainsKey(sku))
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log ("CALVAVEX IAP: Is Product Purchased - Product '" + sku + ": " + (purchases[sku] ? "Yes":"No"));
			return purchases[sku];
		}
	
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log ("CALVAVEX IAP: Is Product Purchased Error - Product '" + sku + "' not found");
		return false;
	}
	
	public static void PurchaseProduct(string productSKU, Action<bool> purchaseResults = null)
	{
		if (!IsConnected)
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
				Debug.Log ("CALVAVEX IAP: Purchase Product - No Connection");
			if (purchaseResults != null)
				purchaseResults(false);
			return;
		}
		Instance.onPurchaseResult = purchaseResults;
		Instance.L_PurchaseProduct(productSKU);
	}
	
	public static void ConsumeProduct(string productSKU, Action<bool> consumeResults = null)
	{
		if (!IsConnected)
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
				Debug.Log ("CALVAVEX IAP: Consume Product - No Connection");
			if (consumeResults != null)
				consumeResults(false);
			return;
		}
		Instance.onConsumeResult = consumeResults;
		Instance.L_ConsumeProduct(productSKU);
	}
	
	public static void RestorePurchases(Action<bool> restorePurchasesResults = null)
	{
		if (!IsConnected)
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
				Debug.Log ("CALVAVEX IAP: Restore Purchases - No Connection");
			if (restorePurchasesResults != null)
				restorePurchasesResults (false);
			return;
		}
		
		// Clearing the purchase callback means purchase events raised while restoring do not call
		// back a caller from an earlier PurchaseProduct.
		Instance.onPurchaseResult = null;
		Instance.onRestorePurchasesResult = restorePurchasesResults;
		Instance.L_RestorePurchases();
	}
	
	#endregion
	
	#region Private Methods
	
	protected void C_ConnectionSuccessful()
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log ("CALVAVEX IAP: Connection Successful");
		IsConnected = true;
		if (onConnectionResult != null)
			onConnectionResult(true);
	}
	
	protected void C_ConnectionFailed(string error)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log ("CALVAVEX IAP: Connection Failed - " + error);
		IsConnected = false;
		if (onConnectionResult != null)
			onConnectionResult(false);
	}
	
	/// <summary>
	/// A success for an SKU not in the table is reported as a failure, so the caller gets false and
	/// the table is unchanged.
	/// </summary>
	protected void C_PurchaseSuccessful(string sku)
	{
		if (purchases.ContainsKey(sku))
		{
			if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
				Debug.Log("CALVAVEX IAP: Purchase Successful - " + sku);
			purchases[sku] = true;
		}
		else
		{
			C_PurchaseFailed("Product '" + sku + "' not defined on initialisation");
			return;
		}
		if (onPurchaseResult != null)
			onPurchaseResult(true);
	}
	
	protected void C_PurchaseFailed(string error)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log ("CALVAVEX IAP: Purchase Failed - " + error); 
		if (onPurchaseResult != null)
			onPurchaseResult(false);
	}
	
	/// <summary>
	/// Consuming reports success but leaves the SKU's purchased flag as it is in the table.
	/// </summary>
	protected void C_ConsumeSuccessful(string sku)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX IAP: Consume Successful - " + sku);
		if (onConsumeResult != null)
			onConsumeResult(true);
	}
	
	protected void C_ConsumeFailed(string error)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log("CALVAVEX IAP: Consume Failed - " + error);
		if (onConsumeResult != null)
			onConsumeResult(false);
	}
	
	protected void C_RestorePurchasesSuccessful()
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX IAP: Restore Purchases Successful");
		if (onRestorePurchasesResult != null)
			onRestorePurchasesResult(true);
	}
	
	protected void C_RestorePurchasesFailed(string error)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log("CALVAVEX IAP: Restore Purchases Failed - " + error);
		if (onRestorePurchasesResult != null)
			onRestorePurchasesResult(false);
	}
	
	#endregion
	
	#region Level Dependant Virtual Methods
	
	/// <summary>
	/// The base versions only log. The Android component created in Init overrides them to reach
	/// the store plugin.
	/// </summary>
	protected virtual void L_Initialise(string ID)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log ("CALVAVEX IAP: Initialised - No Plugin");
	}
	
	protected virtual void L_SetUpCallbacks() {}
	
	protected virtual void L_PurchaseProduct(string productSKU)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX IAP: Purchase Product - No Plugin");
	}
	
	protected virtual void L_ConsumeProduct(string productSKU)
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX IAP: Consume Product - No Plugin");
	}
	
	protected virtual void L_RestorePurchases()
	{
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.Warnings)
			Debug.Log("CALVAVEX IAP: Restore purchases - No Plugin");
	}
	
	#endregion
}
