/*
 * Runs in-app purchases and restores as a state machine that processIAP advances one step per
 * call. initPurchase or initRestore sets the starting state. A purchase then moves from a
 * connectivity check to the store request and waits for callbacks. purchaseComplete stores the
 * receipt's sku and order id after a blacklist check, and onReceiptPosted or onFailedToPostReceipt
 * then grants the item through unlockCompletedPurchase. Failure, completion and restore states
 * show a wizard message, return the player to the read state, and make processIAP return true.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class iaps : MonoBehaviour
{
	public static string errorString;
	
	/// <summary>
	/// initPurchase and initRestore set the starting value. Store callbacks and the receipt
	/// handlers set the failed or complete values that processIAP reports.
	/// </summary>
	public static purchaseState state=purchaseState.none;
	public static purchaseState lastState = purchaseState.none;
	
	public static bool canPurchase=false;
	
	public static string purchaseSku;
	
	public static List<String> skus = new List<String>();
	public static List<String> consumableSkus = new List<String>();
	
	public static string noAdsPrice = "BUY";
	public static string coins500Price = string.Empty;
	
	public static string[] blackListedIDs = new string[]{"zeptolab"};
	
	public static iaps thisScript;
	
	public static string lastSku = string.Empty;
	public static bool canRestorePurchases = false;
	
	public static bool hasCoinCurrency  = false;
	
	/// <summary>
	/// Set by OnApplicationPause when the app pauses while waiting for the store's response;
	/// processIAP fails the purchase five seconds after interruptTime.
	/// </summary>
	public static bool hasBeenInterrupted=false;
	public static float interruptTime;
	
	
	/// <summary>
	/// True from initPurchase until a store receipt reaches purchaseComplete. While it is true, the
	/// ten-second unlock in processIAP's wait step cannot fire.
	/// </summary>
	public static bool waitingOnAppStore = false;
	
	public static string lastReceiptOrderID;
	
	public static float time = 0;
	
	void OnApplicationPause (bool pausedState)
   {
		if (pausedState && iaps.state == purchaseState.waitForResponse)
		{
			hasBeenInterrupted = true;
			interruptTime = Time.time;
		}
   }
	
	public static bool purchasesEnabled ()
	{
		bool DISABLE_PURCHASE = true;
		
		return DISABLE_PURCHASE || (canPurchase && remoteUpdate.enableIAP);
	}
	
	/// <summary>
	/// Must run before any purchase: it finds the listeners, fills the sku lists, and initializes
	/// both store wrappers.
	/// </summary>
	public static void setup()
	{
		thisScript = GameObject.Find("___Monetize").GetComponent<iaps>();
		
		GameObject.Find("SmartIAPListener").GetComponent<SmartIAPListener>().setup();
		
		find.obj("GoogleIABListener", typeof(GameObject)).GetComponent<GoogleIABListener>().setup();
		
		canRestorePurchases = false;
		// Whether a sku is in consumableSkus or skus decides the purchase type in purchaseItem and
		// the branch taken in unlockCompletedPurchase.
		consumableSkus.Add("coins_500"); //consumables are listed here
		
		skus.Add("no_ads");
		
		String publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		
		string verifyReceiptURL = "http://receipts.example/questkeeper/php/verify-receipt.php";
		string verifyGooglePlayReceiptURL = "http://receipts.example/questkeeper/php/verify-receipt-GP.php";
		
		// Both store wrappers get the same product lists. The Apple wrapper also gets
		// SmartIAPAgent's device-side receipt verifier besides its verification URL.
		SmartIAP.Instance().Initialize(SmartIAPStoreSelection.Apple, publicKey, "", false, true, consumableSkus.ToArray(), skus.ToArray(), null, null, false, GameObject.Find("SmartIAPAgent").GetComponent<SmartIAPAgent>().verifyReceiptFromDevice, verifyReceiptURL); 
		GoogleIAB.Instance().Initialize(publicKey, consumableSkus.ToArray(), skus.ToArray(), null, verifyGooglePlayReceiptURL);
	}
	
    /// <summary>
    /// Store callback that sets canPurchase.
    /// </summary>
    public static void billingSupported()
	{
		canPurchase=true;
	}
	
	public static void itemDataReady ()
	{
    }
	
	public static void purchaseItem (string sku)
	{
		// Mutes audio while the store is up; each failed, complete or restore step in processIAP
		// sets it back to 1.
		AudioListener.volume = 0;
		
	    if (consumableSkus.Contains(sku))
		{
			GoogleIAB.Instance().Purchase(sku, GoogleIAB.PurchaseType.CONSUMABLE);
		}
		else
		{
			GoogleIAB.Instance().Purchase(sku, GoogleIAB.PurchaseType.NON_CONSUMABLE);
		}
		
		if (Debug.isDebugBuild) {Debug.Log ("Purchasing Item: " + sku);}
	}
	
	/// <summary>
	/// Rejects a receipt if its data, order id, original JSON, package name, token or purchase
	/// state contains any blackListedIDs entry as a substring. purchaseComplete then sets lastSku
	/// to null, and the receipt handlers fail the purchase.
	/// </summary>
	public static bool manualReceiptCheck (SmartIAPReceipt receipt)
	{
		for (int i=0; i < blackListedIDs.Length; ++i)
		{
			string str = blackListedIDs[i];
			
			if (receipt.data.Contains (str) || receipt.orderId.Contains (str) || receipt.originalJson.Contains (str) || receipt.packageName.Contains (str) || receipt.purchaseToken.Contains (str) || receipt.purchaseState.Contains (str))
			{
				return false;
			}
		}
		
		return true;
	}
	
	public static bool manualReceiptCheck (GoogleIABReceipt receipt)
	{
		for (int i=0; i < blackListedIDs.Length; ++i)
		{
			string str = blackListedIDs[i];
			
			// In debug builds, every receipt field is logged once for each blacklist entry
			// checked.
			if (Debug.isDebugBuild)
			{
				Debug.Log (receipt.data);
				Debug.Log (receipt.orderId);
				Debug.Log (receipt.originalJson);
				Debug.Log (receipt.packageName);
				Debug.Log (receipt.purchaseState);
				Debug.Log (receipt.purchaseToken);
			}
			
			if (receipt.data.Contains (str) || receipt.orderId.Contains (str) || receipt.originalJson.Contains (str) || receipt.packageName.Contains (str) || receipt.purchaseToken.Contains (str) || receipt.purchaseState.Contains (str))
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Grants a purchased sku. no_ads turns ads off, coins_500 adds coins, and each saves at once.
	/// Any sku in neither list fails the purchase with an error message.
	/// </summary>
	public static void unlockCompletedPurchase(string sku)
	{
		if (skus.Contains(sku))
		{
			if (sku == "no_ads")
			{
				saveData.data.doDisableAds ();
				saveData.save ();
			}
			
			state = purchaseState.purchaseComplete;
		}
		else if (consumableSkus.Contains(sku))
		{
			if (sku == "coins_500")
			{
				// Debug builds grant 10 coins; other builds grant the remotely set
				// purchaseCoinsAmount.
				if (Debug.isDebugBuild)
				{
					saveData.data.giveMoney(10, false);
				}
				else
				{
					saveData.data.giveMoney(remoteUpdate.purchaseCoinsAmount.getVal(), false);
				}
				
				
				saveData.save ();
			}
			
			state = purchaseState.purchaseComplete;
		}
		else
		{
			errorString = "No matching SKU found!";
			state = purchaseState.purchaseFailed;
			
			Debug.Log ("NO MATCHING SKU");
		}
    }
	
	/// <summary>
	/// Handles the verification server's reply. It returns at once if no receipt has arrived since
	/// initPurchase reset lastSku and lastReceiptOrderID to empty.
	/// </summary>
	public static void onReceiptPosted (string response)
	{
		if (lastReceiptOrderID == string.Empty || lastSku == string.Empty) {return;}
		
		// A null value here means manualReceiptCheck rejected the receipt.
		if (lastSku == null)
		{
			errorString = "Invalid purchase receipt";
			state = purchaseState.purchaseFailed;
		}
		else if (response != null && response.Contains ("invalidresult"))
		{
			Debug.Log ("response: " + response);
			
			errorString = "Failed to validate purchase";
			state = purchaseState.purchaseFailed;
			
			QKanalytics.queuedHits.Add (new QKanalytic ("IAP_Fake", lastSku, "Fail", 1));
			QKanalytics.processQueue (true);
		}
		else
		{
			unlockCompletedPurchase(lastSku);
			
			// Reached only when the reply lacks "invalidresult", which must be checked first
			// because it contains "validresult". A reply with neither string still unlocks the
			// item but sends no analytics hit.
			if (response != null && response.Contains ("validresult"))
			{
				QKanalytics.queuedHits.Add (new QKanalytic ("IAP_Success", lastSku, "Success", 1));
				QKanalytics.processQueue (true);
			}
		}
	}
	
	/// <summary>
	/// If the receipt could not be posted, the item is still granted unless it was blacklisted, and
	/// the analytics hit gets its own label.
	/// </summary>
	public static void onFailedToPostReceipt (string response)
	{
		if (lastReceiptOrderID == string.Empty || lastSku == string.Empty) {return;}
		
		if (lastSku == null)
		{
			errorString = "Invalid purchase receipt";
			state = purchaseState.purchaseFailed;
		}
		else
		{
			unlockCompletedPurchase(lastSku);
			
			QKanalytics.queuedHits.Add (new QKanalytic ("IAP_Success_(failedReceipt)", lastSku, "Success", 1));
			QKanalytics.processQueue (true);
		}
	}
	
	
	/// <summary>
	/// Store success callback: remembers the sku and order id for the receipt handlers, and nulls
	/// the sku on a blacklist hit. Clearing waitingOnAppStore and stamping time starts the
	/// ten-second unlock timer in processIAP.
	/// </summary>
	public static void purchaseComplete (SmartIAPReceipt receipt)
	{
		lastSku = receipt.sku;
		lastReceiptOrderID = receipt.orderId;
		
		if (!manualReceiptCheck (receipt))
		{
			lastSku = null;
		}
		
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Log (receipt);
		}
		
		waitingOnAppStore = false;
		time = Time.time;
    }
	
	/// <summary>
	/// Google Play counterpart of the overload above, with the same steps.
	/// </summary>
	public static void purchaseComplete (GoogleIABReceipt receipt)
	{
		lastSku = receipt.sku;
		lastReceiptOrderID = receipt.orderId;
		
		if (!manualReceiptCheck (receipt))
		{
			lastSku = null;
		}
		
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Log (receipt);
		}
		
		waitingOnAppStore = false;
		time = Time.time;
    }
	
	/// <summary>
	/// Known skus get a generic failure message and others a no-match message; either way
	/// processIAP then shows the failure.
	/// </summary>
	public static void purchaseFailed(string sku, string err)
	{
		if (consumableSkus.Contains (sku) || skus.Contains (sku))
		{
			errorString = "Purchase failed.";
		}
		else
		{
			errorString = "No matching SKU.";
		}
		
		UnityEngine.Debug.Log (err);
		state = purchaseState.purchaseFailed;
	}
	
	public static void purchaseCancelled(string sku)
	{
	   errorString = "Purchase cancelled";
		state = purchaseState.purchaseFailed;
	}
	
	public static void restorePurchases()
	{
		SmartIAP.Instance().RestoreCompletedTransactions();
	}
	
	public static void restoreFailed(string err)
	{
		UnityEngine.Debug.Log (err);
		
		errorString = "Restore failed.";
		state = purchaseState.purchaseFailed;
	}
	
	public static void restoreSucceed()
	{
		state = purchaseState.restoreComplete;
	}
	
	/// <summary>
	/// Starts a purchase. Emptying lastSku and lastReceiptOrderID makes the receipt handlers ignore
	/// any reply until purchaseComplete fills them again.
	/// </summary>
	public static void initPurchase (string sku)
	{
		state = purchaseState.start;
		lastState = purchaseState.init;
		purchaseSku = sku;
		lastSku = string.Empty;
		lastReceiptOrderID = string.Empty;
		errorString = string.Empty;
		
		waitingOnAppStore = true;
	}
	
	/// <summary>
	/// Starts a restore; processIAP calls restorePurchases on its next call.
	/// </summary>
	public static void initRestore ()
	{
		errorString = string.Empty;
		
		lastState = purchaseState.init;
		
		state = purchaseState.startRestore;
	}
	
	
	public static float loadingTime=0;
	public static int loadingInx = 0;
	
	public static string aliveURL = "http://www.google.com";
	
	public static UnityEngine.WWW www;
	
	public static bool purchaseInProgress = false;
	
	public static void update ()
	{
	}
	
	public static bool processIAP()
	{
		purchaseInProgress = true;
		
		// Adds one more dot every 0.3 seconds and wraps after three, so the label cycles from
		// "Loading" to "Loading...".
		if (Time.time-loadingTime > 0.3)
		{
			loadingInx++;
			loadingTime = Time.time;
		}
		
		if (loadingInx >= 4) {loadingInx=0;}
		string loadingStr = string.Empty;
		for (int i=0; i < loadingInx; ++i){loadingStr+=".";}
		
		wizardMessages.button2.guiText.text = color.hexGold + "Loading" + loadingStr + color.hexEnd;
		
		#region Update IAP
		
		if (state == purchaseState.startRestore)
		{
			restorePurchases ();
			
			state = purchaseState.waitForRestoreResponse;
		}
		else if (state == purchaseState.start)
		{
			time = Time.time;
			
			// Connectivity check. The next step waits up to ten seconds from time before failing.
			www = new WWW(aliveURL);
			
			state = purchaseState.waitForHello;
		}
		else if (state == purchaseState.waitForHello)
		{
			if (www.isDone && www.error == null)
			{
				state = purchaseState.initPurchase;
			}
			else if (Time.time-time > 10)
			{
				errorString = "Can't connect to purchase\nverification server!";
				state = purchaseState.purchaseFailed;
			}
		}
		else if (state == purchaseState.initPurchase)
		{
			bool hasError = false;
			
			if (!purchasesEnabled () || hasError)
			{
				errorString = color.hexRed + "\nPurchases unavailable...\n" + color.hexEnd + color.hexBlue + "Check your connection\nand try again later..." + color.hexEnd;
				state = purchaseState.purchaseFailed;
			}
			else
			{
				purchaseItem(purchaseSku);
				state = purchaseState.waitForResponse;
				
				// Cleared here so that only a pause after the store request counts as an
				// interruption.
				hasBeenInterrupted = false;
			}
		}
		else if (state == purchaseState.waitForResponse)
		{
			if (hasBeenInterrupted && Time.time-interruptTime > 5)
			{
				errorString = "Purchase interrupted!";
				state = purchaseState.purchaseFailed;
			}
			
			// Grants purchaseSku directly if no terminal state was reached within ten seconds of
			// purchaseComplete. With a receipt at 100 seconds and no server reply, the unlock
			// happens on the first call after 110.
			if (Time.time-time > 10 && !waitingOnAppStore)
			{
				unlockCompletedPurchase (purchaseSku);
			}
		}
		else if (state == purchaseState.waitForRestoreResponse)
		{
			// While a restore is pending, the dots animate on button1 as well.
			wizardMessages.button1.guiText.text = color.hexGold + "Loading" + loadingStr + color.hexEnd;
		}
		else if (state == purchaseState.purchaseFailed)
		{
			// Each terminal step restores the volume muted by purchaseItem, shows its message,
			// returns the player to the read state, and forces a garbage collection before
			// returning true.
			AudioListener.volume = 1;
			
			wizardMessages.newMessage (messageType.purchaseFailed, messageType.wizardOK, moodType.info, messageCloseType.rotate, true, true);
			// The failure reason is written under the message in red.
			wizardMessages.questInfo_Text.guiText.text = color.hexRed + errorString + "\n" + color.hexEnd;
			
			player.state = playerState.read;
			player.subState = menuState.waitForNoInput;
			
			UnityEngine.Debug.Log("Purchase failed!");
			System.GC.Collect();
			
			return true;
		}
		else if (state == purchaseState.purchaseComplete)
		{
			AudioListener.volume = 1;
			
			wizardMessages.newMessage (messageType.purchase_complete, messageType.wizardOK, moodType.info, messageCloseType.rotate, true, true);
			
			player.state = playerState.read;
			player.subState = menuState.waitForNoInput;
			
			UnityEngine.Debug.Log("Purchase complete!");
			System.GC.Collect();
			
			return true;
		}
		else if (state == purchaseState.restoreComplete)
		{
			
			AudioListener.volume = 1;
			
			wizardMessages.newMessage (messageType.restore_complete, messageType.wizardOK, moodType.info, messageCloseType.rotate, true, true);
			
			player.state = playerState.read;
			player.subState = menuState.waitForNoInput;
			
			UnityEngine.Debug.Log("Restore complete!");
			
			System.GC.Collect();
			
			return true;
		}
		#endregion
		
		return false;
	}
}
