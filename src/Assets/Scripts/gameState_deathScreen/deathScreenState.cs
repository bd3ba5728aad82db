/*
 * Sequential states for the death screen: showing and its sub-steps, waits for input, ads and
 * purchases, Game Center connection and submission, and restart.
 */
using UnityEngine;

public enum deathScreenState
{
	none = 0,
	hide = 1,
	show = 2,
	show_init = 3,
	show_revive = 4,
	show_mystery = 5,
	show_wait = 6,
	show_keymove = 7,
	show_unlock = 8,
	show_restartButton = 9,
	waitForNoInput = 10,
	waitForInput = 11,
	waitForBounce = 12,
	waitForAd = 13,
	waitForPurchase = 14,
	gameCenter = 15,
	gameCenter_connect = 16,
	gameCenter_init = 17,
	gameCenter_ready = 18,
	gameCenter_submit = 19,
	gameCenter_show = 20,
	gameCenter_error = 21,
	waitForInterstitial = 22,
	interstitialComplete = 23,
	restart = 24
}
