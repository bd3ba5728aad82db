/*
 * States for the menu: opening, closing, input waits, item buying, ad, purchase and restore waits,
 * and quitting.
 */
using UnityEngine;

public enum menuState
{
	none = 0,
	init = 1,
	open = 2,
	close = 3,
	waitForNoInput = 4,
	waitForInput = 5,
	slideBar = 6,
	buyItemHold = 7,
	buyItem = 8,
	touchItemHold = 9,
	waitForBounce = 10,
	waitForAd = 11,
	waitForPurchase = 12,
	waitForRestore = 13,
	openURL = 14,
	dontQuit = 15,
	quit = 16
}
