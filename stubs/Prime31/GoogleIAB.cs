// Stand-in for the Google Play billing plugin (GoogleIAB and GoogleIABManager). The account has
// paid for nothing unless a test says so with SetPaid. The store's purchase sheet is printed;
// answers come through GoogleIABManager's events on the next frame, as from the store.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the product id is kept here. The plugin's purchase also carries the order id and the
/// purchase token.
/// </summary>
public class GooglePurchase
{
	public string productId;
}

public static class GoogleIAB
{
	const string notStarted = "Billing not started";
	static bool started;
	static HashSet<string> paid = new HashSet<string>();

	static GoogleIAB()
	{
		Host.resetters.Add(() =>
		{
			started = false;
			paid.Clear();
		});
	}

	// For tests: this account has paid for sku (until it is consumed).
	public static void SetPaid(string sku) { paid.Add(sku); }

	// The key is not checked.
	public static void init(string publicKey)
	{
		started = true;
		Host.Print("Google Play billing started");
		// Billing is always reported as supported, unlike the plugin, which reports it unsupported
		// on a device without Google Play billing.
		Host.Post(GoogleIABManager.RaiseBillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		if (!started)
		{
			Host.Post(() => GoogleIABManager.RaiseQueryInventoryFailed(notStarted));
			return;
		}
		List<GooglePurchase> owned = new List<GooglePurchase>();
		foreach (string sku in skus ?? new string[0])
			if (paid.Contains(sku)) owned.Add(new GooglePurchase { productId = sku });
		Host.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(owned));
	}

	public static void purchaseProduct(string sku)
	{
		if (!started)
		{
			Host.Post(() => GoogleIABManager.RaisePurchaseFailed(notStarted));
			return;
		}
		Host.Print("Google Play purchase sheet (" + sku + ")");
		// A purchase succeeds only for a sku already given to SetPaid, and it adds nothing to
		// paid. On Google Play, a product that is bought stays owned until it is consumed.
		bool ok = paid.Contains(sku);
		Host.Post(() =>
		{
			if (ok) GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku });
			else GoogleIABManager.RaisePurchaseFailed("Purchase declined: " + sku);
		});
	}

	public static void consumeProduct(string sku)
	{
		if (!started)
		{
			Host.Post(() => GoogleIABManager.RaiseConsumePurchaseFailed(notStarted));
			return;
		}
		bool consumed = paid.Remove(sku);
		Host.Post(() =>
		{
			if (consumed) GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase { productId = sku });
			else GoogleIABManager.RaiseConsumePurchaseFailed("Not owned: " + sku);
		});
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager()
	{
		Host.resetters.Add(() =>
		{
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
		});
	}

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
