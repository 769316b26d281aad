// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase). It is not the
// plug-in: no network, no real store, nothing is ever charged. It always answers "unpaid": init reports billing
// as supported, every purchase fails, a restore finishes with nothing restored. The answers come on a later
// frame, as the plug-in's would. Only a test's own call to GoogleIABManager.RaisePurchaseSucceeded raises a
// success.
using System;
using UnityEngine;

public class GooglePurchase
{
	public string productId;

	public GooglePurchase(string productId)
	{
		this.productId = productId;
	}

	public override string ToString()
	{
		return "GooglePurchase " + productId;
	}
}

public static class GoogleIAB
{
	/// <summary>Response code sent with every failed purchase (the store's generic "error").</summary>
	public const int notPaidResponse = 6;

	/// <summary>Raises billingSupportedEvent on a later frame.</summary>
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB (stand-in): init");
		PluginFrameQueue.Later(GoogleIABManager.RaiseBillingSupported);
	}

	/// <summary>Never charges: raises purchaseFailedEvent("stand-in store: not paid", 6) on a later frame.</summary>
	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB (stand-in): purchase " + sku + " - not paid");
		PluginFrameQueue.Later(() => GoogleIABManager.RaisePurchaseFailed("stand-in store: not paid", notPaidResponse));
	}

	/// <summary>Raises restoreTransactionsFinishedEvent on a later frame; nothing is restored.</summary>
	public static void restoreTransactions()
	{
		Debug.Log("GoogleIAB (stand-in): restore - nothing to restore");
		PluginFrameQueue.Later(GoogleIABManager.RaiseRestoreFinished);
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action restoreTransactionsFinishedEvent;
	public static event Action<string> restoreTransactionsFailedEvent;


	/// <summary>For tests only: raises purchaseSucceededEvent for productId now, as if the store had charged.</summary>
	public static void RaisePurchaseSucceeded(string productId)
	{
		Debug.Log("GoogleIAB (stand-in): test purchase of " + productId + " succeeded");
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(new GooglePurchase(productId));
	}

	/// <summary>Clears every event subscriber (call before building a fresh scene; unloading drops answers not yet delivered).</summary>
	public static void Reset()
	{
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		restoreTransactionsFinishedEvent = null;
		restoreTransactionsFailedEvent = null;
	}

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error, response);
	}

	internal static void RaiseRestoreFinished()
	{
		if (restoreTransactionsFinishedEvent != null)
			restoreTransactionsFinishedEvent();
	}
}
