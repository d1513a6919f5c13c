/*
 * Connects the purchase wrapper's L_ hooks to Google Play billing events and turns those events
 * into the base class's C_ reports. Once billing is reported supported, an inventory query runs.
 * Its answer reports each owned product as a purchase, then either the connection or a finished
 * restore, depending on the restoring flag set by L_RestorePurchases. An inventory failure is
 * reported the same way, as a failed connection or a failed restore. Purchases and consumes pass
 * the product id straight through.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Android back end for the purchase wrapper, over the Google Play billing plugin. The store's
/// inventory answers both the check made on connection and a restore.
/// </summary>
public class CALVAVEX_IAP_Android : CALVAVEX_IAP
{
	#region Private Attributes
	
	/// <summary>
	/// True only between a restore request and its inventory answer or failure, so the shared
	/// inventory events can tell a restore from the query made on connection.
	/// </summary>
	private bool restoring = false;
	
	#endregion
	
	#region CALVAVEX_IAP Overrides
	
	protected override void L_Initialise(string ID)
	{
		GoogleIAB.init(ID);
		if (CALVAVEXWrappersCore.LogLevel > LogLevel.None)
			Debug.Log("CALVAVEX IAP: Initialised - Android");
	}
	
	protected override void L_SetUpCallbacks()
	{
		// Each event gets one handler; a second call would add a second set, and every event would
		// be reported twice.
		GoogleIABManager.billingSupportedEvent += BillingSupported;
		GoogleIABManager.billingNotSupportedEvent += C_ConnectionFailed;
		GoogleIABManager.queryInventorySucceededEvent += InventoryReceived;
		GoogleIABManager.queryInventoryFailedEvent += InventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += C_PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += C_ConsumeFailed;
	}
	
	protected override void L_PurchaseProduct(string productSKU)
	{
		GoogleIAB.purchaseProduct(productSKU);
	}
	
	protected override void L_ConsumeProduct(string productSKU)
	{
		GoogleIAB.consumeProduct(productSKU);
	}
	
	protected override void L_RestorePurchases()
	{
		// The flag is set before the query, so the answer that follows is treated as the restore.
		restoring = true;
		GoogleIAB.queryInventory(GetProducts());
	}
	
	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// The connection is reported once the store has said which products are owned.
	/// </summary>
	private void BillingSupported()
	{
		GoogleIAB.queryInventory(GetProducts());
	}
	
	private void InventoryReceived(List<GooglePurchase> owned)
	{
		// Owned products are reported one by one, before the connection or restore callback runs.
		foreach (GooglePurchase purchase in owned)
			C_PurchaseSuccessful(purchase.productId);
		if (restoring)
		{
			// The flag is cleared before reporting, so a later inventory answer counts as a
			// connection check again.
			restoring = false;
			C_RestorePurchasesSuccessful();
		}
		else
			C_ConnectionSuccessful();
	}
	
	private void InventoryFailed(string error)
	{
		if (restoring)
		{
			restoring = false;
			C_RestorePurchasesFailed(error);
		}
		else
			C_ConnectionFailed(error);
	}
	
	private void PurchaseSucceeded(GooglePurchase purchase)
	{
		C_PurchaseSuccessful(purchase.productId);
	}
	
	private void ConsumeSucceeded(GooglePurchase purchase)
	{
		C_ConsumeSuccessful(purchase.productId);
	}
	
	#endregion
}
