// Stand-in for the Android in-app billing plugin (IABAndroid, IABAndroidManager): billing is
// reported as supported, and every purchase and every restore is answered as failed, that is
// unpaid. Only a test's own call to Raise... may answer a success.
using System;
using System.Collections;

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		Console.WriteLine("Billing service started");
		IABAndroidManager.RaiseBillingSupported(true);
	}

	public static void purchaseProduct(string productId)
	{
		Console.WriteLine("Purchase asked: " + productId + ", answered: failed");
		IABAndroidManager.RaisePurchaseFailed(productId);
	}

	public static void restoreTransactions()
	{
		Console.WriteLine("Restore asked, answered: failed");
		IABAndroidManager.RaiseTransactionRestoreFailed("not purchased");
	}

	public static void stopBillingService()
	{
		Console.WriteLine("Billing service stopped");
	}
}

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseRefundedEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	internal static void RaiseBillingSupported(bool isSupported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(isSupported);
	}

	internal static void RaisePurchaseFailed(string productId)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(productId, string.Empty);
	}

	internal static void RaiseTransactionRestoreFailed(string error)
	{
		if (transactionRestoreFailedEvent != null)
			transactionRestoreFailedEvent(error);
	}

	/// <summary>For tests only: the store answers that this product was paid for.</summary>
	public static void RaisePurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId, string.Empty);
	}

	/// <summary>For tests only: the store answers that the purchases were restored.</summary>
	public static void RaiseTransactionsRestored()
	{
		if (transactionsRestoredEvent != null)
			transactionsRestoredEvent();
	}
}
