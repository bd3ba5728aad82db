using UnityEngine;

// Takes the Google Play billing plug-in's events (GoogleIAB) and hands them to iaps.
// iaps.setup calls setup(); in the scene its object is inactive (iaps finds it with find.obj).
public class GoogleIABListener : MonoBehaviour {

	static bool registered = false;

	public void setup()
	{
		if (registered) {return;}
		registered = true;

		GoogleIAB.OnBillingSupported += billingSupported;
		GoogleIAB.OnPurchaseCompleted += purchaseCompleted;
		GoogleIAB.OnPurchaseFailed += purchaseFailed;
		GoogleIAB.OnFailedToPostReceipt += failedToPostReceipt;
	}

	static void billingSupported()
	{
		iaps.billingSupported();
	}

	static void purchaseCompleted(GoogleIABReceipt receipt)
	{
		iaps.purchaseComplete(receipt);
	}

	static void purchaseFailed(string sku, string err)
	{
		iaps.purchaseFailed(sku, err);
	}

	static void failedToPostReceipt(string response)
	{
		iaps.onFailedToPostReceipt(response);
	}
}
