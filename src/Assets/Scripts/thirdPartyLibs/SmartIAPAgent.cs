using UnityEngine;

// iaps.setup hands verifyReceiptFromDevice to SmartIAP.Initialize, for a receipt to be checked on the device.
// This game has its receipts checked by the server (verifyReceiptURL), so nothing is checked here.
public class SmartIAPAgent : MonoBehaviour {

	public void verifyReceiptFromDevice(string receipt)
	{
	}
}
