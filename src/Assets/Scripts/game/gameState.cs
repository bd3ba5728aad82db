/*
 * Sequential states of the game loop, covering restart fades, interstitial ad waits, including
 * after a revive, and play.
 */
using UnityEngine;

public enum gameState
{
	none = 0,
	restartInit = 1,
	restartFadeOut = 2,
	restart = 3,
	restartFadeInWait = 4,
	restartFadeIn = 5,
	waitForNoInput = 6,
	showInterstitial = 7,
	interstitialWait = 8,
	showInterstitialAfterRevive = 9,
	interstitialWaitAfterRevive = 10,
	play = 11
}
