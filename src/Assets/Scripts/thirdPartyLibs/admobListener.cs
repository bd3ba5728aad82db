using UnityEngine;

// Takes the AdMob plug-in's events (AdmobAd) and hands them to ads.
// It registers in Start, so the scene holds it on an active object.
public class admobListener : MonoBehaviour {

	static bool registered = false;

	void Start()
	{
		if (registered) {return;}
		registered = true;

		AdmobAd.OnBannerLoaded += bannerLoaded;
		AdmobAd.OnInterstitialLoaded += interstitialLoaded;
		AdmobAd.OnInterstitialClosed += interstitialClosed;
	}

	static void bannerLoaded()
	{
		ads.bannerReceived(adCompany.admob);
	}

	static void interstitialLoaded()
	{
		ads.interstitialReceived(adCompany.admob);
	}

	static void interstitialClosed()
	{
		ads.leaveInterstitial(adCompany.admob);
	}
}
