// Stand-in for the Google Play in-app billing plug-in that iaps.cs calls as GoogleIAB.Instance() (GoogleIAB,
// GoogleIAB.PurchaseType, GoogleIABReceipt), with the events the game's GoogleIABListener takes. Billing answers
// unpaid: Initialize reports billing supported (OnBillingSupported); Purchase reports the purchase failed
// (OnPurchaseFailed), as nothing can be paid here. The public key is taken as given (the game's placeholder); no
// key is made. Events are static C# events, raised a moment later in a frame of the game (PluginAgent).
//
// Test-only: testPurchasesSucceed. Only a test's own call sets it (never the game, never the host). While it is
// true, Purchase of a sku that Initialize listed completes with a receipt (OnPurchaseCompleted); the plug-in then
// posts the receipt to the verify URL, whose server (receipts.example) is not here, so the post fails
// (OnFailedToPostReceipt).
using System;
using System.Collections.Generic;

public class GoogleIABReceipt
{
	public string sku;
	public string orderId;
	public string data;
	public string originalJson;
	public string packageName;
	public string purchaseToken;
	public string purchaseState;

	public override string ToString ()
	{
		return "GoogleIABReceipt " + originalJson;
	}
}

public class GoogleIAB
{
	public enum PurchaseType { CONSUMABLE = 0, NON_CONSUMABLE = 1 }

	// test-only (see the top of the file); false by default
	public static bool testPurchasesSucceed = false;

	public static event Action OnBillingSupported;
	public static event Action<GoogleIABReceipt> OnPurchaseCompleted;
	public static event Action<string, string> OnPurchaseFailed;
	public static event Action<string> OnFailedToPostReceipt;

	static GoogleIAB instance;

	List<string> skus = new List<string>();
	string verifyReceiptURL;
	int orders = 0;

	public static GoogleIAB Instance ()
	{
		if (instance == null) { instance = new GoogleIAB(); }
		return instance;
	}

	// subscriptionSkus: the game passes null
	public void Initialize (string publicKey, string[] consumableSkus, string[] nonConsumableSkus, string[] subscriptionSkus, string verifyReceiptURL)
	{
		skus.Clear();
		if (consumableSkus != null) { skus.AddRange(consumableSkus); }
		if (nonConsumableSkus != null) { skus.AddRange(nonConsumableSkus); }
		this.verifyReceiptURL = verifyReceiptURL;

		PluginAgent.later(PluginAgent.loadTime, () => OnBillingSupported?.Invoke());
	}

	public void Purchase (string sku, PurchaseType type)
	{
		if (!skus.Contains(sku))
		{
			PluginAgent.later(PluginAgent.loadTime, () => OnPurchaseFailed?.Invoke(sku, "Item unavailable: " + sku));
			return;
		}
		if (!testPurchasesSucceed)
		{
			PluginAgent.later(PluginAgent.loadTime, () => OnPurchaseFailed?.Invoke(sku, "No payment can be made here: " + sku + " not bought"));
			return;
		}

		++orders;
		GoogleIABReceipt receipt = new GoogleIABReceipt();
		receipt.sku = sku;
		receipt.orderId = "TEST." + orders;
		receipt.packageName = "questkeeper.test";
		receipt.purchaseToken = "test-token-" + orders;
		receipt.purchaseState = "0";
		receipt.originalJson = "{\"orderId\":\"" + receipt.orderId + "\",\"packageName\":\"" + receipt.packageName + "\",\"productId\":\"" + sku
			+ "\",\"purchaseState\":0,\"purchaseToken\":\"" + receipt.purchaseToken + "\"}";
		receipt.data = receipt.originalJson;

		string url = verifyReceiptURL;
		PluginAgent.later(PluginAgent.loadTime, () => {
			OnPurchaseCompleted?.Invoke(receipt);
			PluginAgent.later(PluginAgent.loadTime, () => OnFailedToPostReceipt?.Invoke("Could not post the receipt to " + url + ": host not reachable"));
		});
	}
}
