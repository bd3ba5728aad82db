// Stand-in for the SmartIAP multi-store billing plug-in that iaps.cs calls as SmartIAP.Instance() (SmartIAP,
// SmartIAPStoreSelection, SmartIAPReceipt, SmartIAPVerifyReceiptCallback), with the event the game's
// SmartIAPListener takes. The game buys through GoogleIAB and uses SmartIAP (the App Store) only to restore. The App
// Store is not here: Initialize reports nothing and never calls the receipt callback (nothing is bought through it);
// RestoreCompletedTransactions reports the restore failed (OnRestoreFailed), a moment later in a frame (PluginAgent).
using System;

public enum SmartIAPStoreSelection { Apple = 0 }

public delegate void SmartIAPVerifyReceiptCallback (string receipt);

public class SmartIAPReceipt
{
	public string sku;
	public string orderId;
	public string data;
	public string originalJson;
	public string packageName;
	public string purchaseToken;
	public string purchaseState;
}

public class SmartIAP
{
	public static event Action<string> OnRestoreFailed;

	static SmartIAP instance;

	public static SmartIAP Instance ()
	{
		if (instance == null) { instance = new SmartIAP(); }
		return instance;
	}

	// what the game passes as unknown3..unknown10 ("", false, true, null, null, false) is not known; it is not used
	public void Initialize (SmartIAPStoreSelection store, string publicKey, string unknown3, bool unknown4, bool unknown5,
		string[] consumableSkus, string[] nonConsumableSkus, string[] unknown8, string[] unknown9, bool unknown10,
		SmartIAPVerifyReceiptCallback verifyReceiptFromDevice, string verifyReceiptURL)
	{
	}

	public void RestoreCompletedTransactions ()
	{
		PluginAgent.later(PluginAgent.loadTime, () => OnRestoreFailed?.Invoke("Restore failed: the App Store is not here"));
	}
}
