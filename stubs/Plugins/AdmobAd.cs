// Stand-in for the AdMob plug-in that ads.cs calls as AdmobAd.Instance() (a NeatPlug-style API): the banner and
// interstitial members that ads.cs and the game's admobListener use. There is no ad network here, and every request
// is filled: loading makes the ad ready a moment later (OnBannerLoaded, OnInterstitialLoaded); showing draws nothing.
// Showing and hiding the banner, and a shown interstitial, are written to the log; the interstitial is reported
// closed a moment later (OnInterstitialClosed). It hands its events to the game as static C# events, raised in a
// frame of the game (PluginAgent).
using System;
using UnityEngine;

public class AdmobAd
{
	public enum BannerAdType { BANNER = 0, SMART_BANNER = 1 }
	public enum AdLayout { BOTTOM = 0 }

	public static event Action OnBannerLoaded;
	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialClosed;

	static AdmobAd instance;

	bool interstitialLoaded = false;

	public static AdmobAd Instance ()
	{
		if (instance == null) { instance = new AdmobAd(); }
		return instance;
	}

	// hide: the ad is loaded hidden and shown by ShowBannerAd (the game always passes true)
	public void LoadBannerAd (BannerAdType adType, AdLayout layout, bool hide)
	{
		PluginAgent.later(PluginAgent.loadTime, () => OnBannerLoaded?.Invoke());
	}

	public void ShowBannerAd ()
	{
		Debug.Log("AdMob banner shown");
	}

	public void HideBannerAd ()
	{
		Debug.Log("AdMob banner hidden");
	}

	// hide: the ad is loaded hidden and shown by ShowInterstitialAd (the game always passes true)
	public void LoadInterstitialAd (bool hide)
	{
		PluginAgent.later(PluginAgent.loadTime, () => {
			interstitialLoaded = true;
			OnInterstitialLoaded?.Invoke();
		});
	}

	// as the plug-in does, nothing happens when no interstitial is loaded
	public void ShowInterstitialAd ()
	{
		if (!interstitialLoaded) { return; }

		interstitialLoaded = false;
		Debug.Log("AdMob interstitial shown");
		PluginAgent.later(PluginAgent.showTime, () => OnInterstitialClosed?.Invoke());
	}
}
