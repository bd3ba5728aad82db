/*
 * Sequential states for purchase and restore flows, from init through waits and messages to
 * completion or failure.
 */
using UnityEngine;

public enum purchaseState
{
	none = 0,
	init = 1,
	start = 2,
	startRestore = 3,
	waitForRestoreResponse = 4,
	waitForResponse = 5,
	waitForHello = 6,
	noHello = 7,
	showMessage = 8,
	complete = 9,
	initPurchase = 10,
	purchaseComplete = 11,
	purchaseFailed = 12,
	restoreComplete = 13
}
