using UnityEngine;
using ChartboostSDK;

// Takes Chartboost's events and hands them to ads (interstitials) and unityAds (rewarded videos).
// It registers in Start, so the scene holds it on an active object.
public class chartboostListener : MonoBehaviour {

	static bool registered = false;

	void Start()
	{
		if (registered) {return;}
		registered = true;

		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
	}

	static adCompany company(CBLocation location)
	{
		if (location == CBLocation.LevelStart) {return adCompany.chartboostLevelStart;}
		if (location == CBLocation.MainMenu) {return adCompany.chartboostMainMenu;}
		return adCompany.chartboost;
	}

	//**** interstitials
	static void didCacheInterstitial(CBLocation location)
	{
		ads.interstitialReceived(company(location));
	}

	static void didDismissInterstitial(CBLocation location)
	{
		ads.leaveInterstitial(company(location));
	}

	//*** rewarded videos
	static void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		unityAds.giveReward("ChartboostAds");
	}

	static void didDismissRewardedVideo(CBLocation location)
	{
		unityAds.incentivizedAdShown();
	}
}
