/*
 * Runs banner and interstitial ads across AdMob, Chartboost and Unity Ads. Static adCompany bit
 * flags record, for each network, whether an ad is loading, ready or visible. setup must run first
 * to build the mockup GUI items and stamp the interstitial timer. update is then called every
 * frame: it loads, shows and refreshes banners, and it preloads interstitials during play and on
 * death screens. Loads go through coroutines that first check connectivity and allow only one try
 * per five seconds, and SDK callbacks flip the flags back. getAdCompany draws a network by
 * weighted lottery, and showInterstitial displays an ad once the minimum gap has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class ads : MonoBehaviour
{
	/// <summary>
	/// When set, banners and interstitials are mirrored by on-screen mockup GUI items, and loads
	/// are faked instead of waiting for a network reply.
	/// </summary>
	public static bool showMockup = false;
	public static bool showMockupDebug = false;
	/// <summary>
	/// Raised by loadBanner in mockup mode and consumed by update on the next frame, which then
	/// treats the banner as received.
	/// </summary>
	public static bool receiveMockup = false;
	
	public static GUIItem ad_mockup;
	public static GUIItem ad_interstitial_mockup;
	
	public static float mockupReceivedTime = -1;
	
	/// <summary>
	/// Each adCompany field is a bit set over networks, so one field can hold several networks at
	/// once. Membership is tested with (flags &amp; company) &gt; 0 and cleared with &amp;=
	/// ~company.
	/// </summary>
	public static adCompany	interstitialReady = adCompany.none;
	public static adCompany	loadingInterstitial = adCompany.none;
	public static adCompany	interstitialVisible = adCompany.none;
	
	public static adCompany	bannerReady = adCompany.none;
	public static adCompany	bannerVisible = adCompany.none;
	public static adCompany	loadingBanner = adCompany.none;
	
	/// <summary>
	/// Seconds the current banner has been visible. update adds to it, and showing or removing a
	/// banner resets it to 0. It is compared with remoteUpdate.bannerRefreshTime to rotate banners.
	/// </summary>
	public static float bannerViewTime = 0;
	
	public static bool debug = false;
	
	public static float lastDebugTime;
	public static int lastScreenWidth;
	
	public static void setup ()
	{
		ad_mockup = new GUIItem(GameObject.Find("_GUI_ad_mockup"));
		ad_interstitial_mockup = new GUIItem(GameObject.Find("_GUI_ad_interstitial_mockup"));
		
		// Backdates the timer by half the usual gap so the first interstitial comes sooner. With a
		// 60 second gap set at time 10, interstitialTime is -20, and showInterstitial first passes
		// at time 40.
		interstitialTime = Time.time - remoteUpdate.timeBetweenInterstitials.getVal()/2;
		
		// Chartboost ads are cached only when loadInterstitial calls cacheInterstitial for a
		// location.
		Chartboost.setAutoCacheAds(false);
	}
	
	/// <summary>
	/// Banners only come from AdMob. The loadingBannerIE bit stops a second coroutine from starting
	/// while one is pending; bannerReceived or bannerFailed clears it.
	/// </summary>
	public static void startLoadBanner ()
	{
		adCompany company = adCompany.admob;
		UnityEngine.Random.seed = (int)(Time.realtimeSinceStartup*1000.0f);
			
		if ((loadingBannerIE & company) <= 0)
		{
			if (debug)	{ Debug.Log("\n\nstartLoadBanner\n\n"); }
			
			loadingBannerIE |= company;
			_setup.thisScript.StartCoroutine (loadBannerIE (company));
		}
	}
	
	/// <summary>
	/// Uses the same one-coroutine-per-network guard as banners; loadInterstitialIE clears the bit
	/// when it ends.
	/// </summary>
	public static void startLoadInterstitial (adCompany company)
	{
		if ((loadingInterstitialIE & company) <= 0)
		{
			loadingInterstitialIE |= company;
			_setup.thisScript.StartCoroutine (loadInterstitialIE (company));
		}
	}
	
	public static void update ()
	{
		// Each frame, hides any showing banner once ads have been bought off or disabled remotely.
		if (saveData.adsAreDisabled () || !remoteUpdate.enableBanners) {removeBanner (adCompany.admob);}
		
		lastScreenWidth=Screen.width;
		
		if (receiveMockup)
		{
			receiveMockup=false;
			bannerReceived (adCompany.admob);
		}
		
		if (bannerVisible > 0)
		{
			bannerViewTime += Time.deltaTime;
		}
		
		// Preloading and the banner cycle run only while the player is on a tile or on one of the
		// three death screens listed. Elsewhere, update only removes a visible banner once it has
		// expired.
		if (player.myTile >=0 || death.state == deathScreenState.show_revive || death.state == deathScreenState.show_mystery || death.state == deathScreenState.show_restartButton)
		{
			if ((interstitialReady & adCompany.admob) <= 0) {startLoadInterstitial (adCompany.admob);}
			
			// A network with a zero remote probability is never preloaded, and getAdCompany would
			// give it no slots anyway.
			if (remoteUpdate.mediation_chartboost_revive_prob > 0 && (interstitialReady & adCompany.chartboostLevelStart) <= 0) {startLoadInterstitial (adCompany.chartboostLevelStart);}
			if (remoteUpdate.mediation_chartboost_restart_prob > 0 && (interstitialReady & adCompany.chartboostMainMenu) <= 0) {startLoadInterstitial (adCompany.chartboostMainMenu);}

			// Unity Ads preloading also requires Advertisement.isSupported on this platform.
			if (Advertisement.isSupported && remoteUpdate.mediation_unityads_revive_prob > 0 && (interstitialReady & adCompany.unityadsLevelStart) <= 0) {startLoadInterstitial (adCompany.unityadsLevelStart);}
			if (Advertisement.isSupported && remoteUpdate.mediation_unityads_restart_prob > 0 && (interstitialReady & adCompany.unityadsMainMenu) <= 0) {startLoadInterstitial (adCompany.unityadsMainMenu);}
			
			// Banner cycle: load when none is ready, show when one is ready but hidden, and remove
			// and reload after bannerRefreshTime of display. When bannerRequiresFirstDeath is set
			// and the player is on a tile, the first load waits until the player has died.
			if (bannerReady <= 0)
			{
				if (_setup.hasDied || !remoteUpdate.bannerRequiresFirstDeath || player.myTile < 0) {startLoadBanner ();}
			}
			else if (bannerVisible <= 0)
			{
				if (debug)	{ Debug.Log("\n\nshowBannerUpdate\n\n"); }
				showBanner (bannerReady);
			}
			else if (bannerViewTime >= remoteUpdate.bannerRefreshTime.getVal())
			{
				if (debug)	{ Debug.Log("\n\nremoveBannerUpdate\n\n"); }
				removeBanner (adCompany.admob);
				startLoadBanner ();
			}
		}
		else
		{
			if (bannerVisible > 0)
			{
				if (bannerViewTime > remoteUpdate.bannerRefreshTime.getVal())
				{
					if (debug)	{ Debug.Log("\n\nremoveBannerViewTimeUpdate\n\n"); }
					// Resetting the throttle timestamp lets the next loadBannerIE skip its
					// five-second wait, since Time.time minus -100 is always at least 5.
					lastBannerLoadTry = -100;
					removeBanner (adCompany.admob);
				}
			}
		}
	}
	
	public static float lastBannerLoadTry = -100;
	public static float lastInterstitialLoadTry = -100;
	
	public static adCompany loadingBannerIE = adCompany.none;
	/// <summary>
	/// Waits for the connectivity request to finish, then waits until five seconds have passed
	/// since the last banner try. Only a request that downloaded bytes without error leads to
	/// loadBanner.
	/// </summary>
	public static IEnumerator loadBannerIE (adCompany company)
	{
		WWW www = new WWW("http://www.google.com");
		
		while (!www.isDone) 
		{
			yield return null;
		}
		
		// Throttle shared by all banner coroutines. With lastBannerLoadTry at 12 and Time.time at
		// 14, this loops until Time.time reaches 17.
		while (Time.time-lastBannerLoadTry < 5) {yield return null;}
		lastBannerLoadTry = Time.time;
		
		if (www.isDone && www.bytesDownloaded > 0 && www.error == null)
		{
			if (debug)	{ Debug.Log("\n\nloadBannerIE\n\n"); }
			loadBanner (company);
		}
		else
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log ("No internet connection!");
			}
		}
		
		if ((loadingBanner & company) <= 0) {bannerFailed (company);}		// no banner load was started, so a later one may try again
	}
	
	/// <summary>
	/// Reused list for getAdCompany's weighted draw; it is cleared at the start of each call.
	/// </summary>
	public static List<adCompany> companySelector = new List<adCompany>();
	
	public static int mockupState = 0;
	public static void mockupInterstitialInteract ()
	{
	}
	
	
	public static adCompany loadingInterstitialIE = adCompany.none;
	/// <summary>
	/// Same connectivity check and five-second throttle as loadBannerIE, but one timestamp is
	/// shared by every network. Coroutines for several networks started in the same frame therefore
	/// run their loads at least five seconds apart.
	/// </summary>
	public static IEnumerator loadInterstitialIE (adCompany company)
	{
		WWW www = new WWW("http://www.google.com");
		
		while (!www.isDone) 
		{
			yield return null;
		}
		
		while (Time.time-lastInterstitialLoadTry < 5) {yield return null;}
		lastInterstitialLoadTry = Time.time;
		
		if (www.isDone && www.bytesDownloaded > 0 && www.error == null)
		{
			loadInterstitial (company);
		}
		else
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log ("No internet connection!");
			}
		}
		
		// Always cleared at the end, whether or not a load was started, so update can start
		// another attempt later.
		loadingInterstitialIE &= ~company;
	}
	
	/// <summary>
	/// If an interstitial ran less than the reward value ago, pushes the timer into the future.
	/// With reward 120 and gap 60, the next interstitial cannot show for 180 seconds.
	/// </summary>
	public static void viewUnityAd ()
	{
		if (Time.time-interstitialTime < remoteUpdate.unityAdsInterstitialRewardVal.getVal())
		{
			interstitialTime = Time.time+remoteUpdate.unityAdsInterstitialRewardVal.getVal();
		}
	}
	
	/// <summary>
	/// Marks the banner as loading and no longer ready before asking AdMob, and bannerReceived
	/// later marks it ready. When ads are off it returns without setting loadingBanner, so
	/// loadBannerIE calls bannerFailed.
	/// </summary>
	public static void loadBanner (adCompany company)
	{
		if (saveData.adsAreDisabled () || !remoteUpdate.enableBanners)	{ return; }
		
		loadingBanner |= company;
		bannerReady &= ~(company);
		
		if (showMockup)
		{
			if (showMockupDebug) {Debug.Log ("Load banner");}
			receiveMockup=true;
		}
		
		if (debug)	{ Debug.Log("\n\nloadBanner\n\n"); }
		
		if (company == adCompany.admob)
		{
			// Only the exact remote value "smart" selects a smart banner; any other value gets the
			// standard size. Both are anchored at the bottom.
			if (remoteUpdate.bannerType == "smart")
			{
				AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SMART_BANNER, AdmobAd.AdLayout.BOTTOM, true);
			}
			else
			{
				AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.BANNER, AdmobAd.AdLayout.BOTTOM, true);
			}
		}
	}
	
	public static void loadInterstitial (adCompany company)
	{
		if (saveData.adsAreDisabled () || !remoteUpdate.enableInterstitials)	{ return; }
		
		// Requests an ad only when the network is neither ready nor already loading, so repeated
		// calls from update do not duplicate requests.
		if ((interstitialReady & company) <= 0 && (loadingInterstitial & company) <= 0)
		{
			loadingInterstitial |= company;
			
			if (company == adCompany.admob)
			{
				AdmobAd.Instance().LoadInterstitialAd(true);
			}
			else if (company == adCompany.chartboostLevelStart)
			{
				Chartboost.cacheInterstitial(CBLocation.LevelStart);
			}
			else if (company == adCompany.chartboostMainMenu)
			{
				Chartboost.cacheInterstitial(CBLocation.MainMenu);
			}
			else if (company == adCompany.unityadsLevelStart)
			{
				// Unity Ads gets no load request here. The loading bit is dropped at once, and
				// readiness is checked when a network is chosen, through Advertisement.isReady in
				// getAdCompany.
				loadingInterstitial &= ~adCompany.unityadsLevelStart;
				
				Advertisement.isReady("defaultVideoAndPictureZone");
			}
			else if (company == adCompany.unityadsMainMenu)
			{
				loadingInterstitial &= ~adCompany.unityadsMainMenu;
				
				Advertisement.isReady("defaultVideoAndPictureZone");
			}
		}
		
		// In mockup mode the ad counts as received immediately, even when the request above was
		// skipped.
		if (showMockup)
		{
			interstitialReceived(company);
		}
	}
	
	/// <summary>
	/// Load-success handler: marks the network ready and clears both its loading bit and its
	/// coroutine bit.
	/// </summary>
	public static void interstitialReceived (adCompany company)
	{
		loadingInterstitialIE &= ~company;
		
		interstitialReady |= company;
		loadingInterstitial &= ~company;
	}
	
	public static void bannerReceived (adCompany company)
	{
		if (debug)	{ Debug.Log("\n\nbannerReceived\n\n"); }
		
		loadingBannerIE &= ~company;
		
		if (Debug.isDebugBuild) {Debug.Log ("RECEIVED BANNER");}
		if (showMockup)
		{
			// Mockup banners get a random dark tint. Random.Range with ints excludes the upper
			// bound, so each channel is 50 to 119 out of 255.
			ad_mockup.guiTexture.color=new Color((float)(UnityEngine.Random.Range (50, 120)) / 255.0f,(float)(UnityEngine.Random.Range (50, 120)) / 255.0f,(float)(UnityEngine.Random.Range (50, 120)) / 255.0f);
		}
		
		bannerReady |= company;
		loadingBanner &= ~company;
	}
	
	/// <summary>
	/// Shows only a banner whose ready bit is set. The ready bit stays set while it is visible, and
	/// removeBanner clears both.
	/// </summary>
	public static void showBanner (adCompany company)
	{
		if (saveData.adsAreDisabled () || !remoteUpdate.enableBanners)	{ return; }
		
		if	( (bannerReady & company) > 0)
		{
			if (debug)	{ Debug.Log("\n\nshowBanner\n\n"); }
			
			if (company == adCompany.admob) {AdmobAd.Instance().ShowBannerAd();}
			
			if (showMockup)
			{
				if (showMockupDebug) {Debug.Log ("Show Banner");}
				
				UnityEngine.Random.seed = (int)(Time.realtimeSinceStartup*10000.0f);
				ad_mockup.hitBox.guiText.text = "Init ad";
				
				ad_mockup.set (true);
				ad_mockup.hitBox.set(true);
			}
			
			bannerVisible |= company;
			bannerViewTime = 0;
		}
	}
	
	
	//=======INTERSTITIALS==========
	
	public static float interstitialTime;
	
	/// <summary>
	/// Builds a list of about 100 slots and picks one at random, so each network's weight is its
	/// remote probability. With Chartboost revive at 30 and Unity restart at 20, both ready and
	/// requested, the list has 30, 20 and 50 AdMob entries. Weights summing past 100 make the list
	/// longer and leave AdMob with no slots.
	/// </summary>
	public static adCompany getAdCompany (adCompany company)
	{
		companySelector.Clear ();
		
		// A Chartboost entry needs the network requested in company, marked ready, and confirmed
		// by the SDK. It gets at most 100 slots.
		if (((company & adCompany.chartboostLevelStart) > 0) && ((interstitialReady & adCompany.chartboostLevelStart) > 0) && Chartboost.hasInterstitial (CBLocation.LevelStart))
		{
			for (int i=0; i < Mathf.Min (100, remoteUpdate.mediation_chartboost_revive_prob); ++i) {companySelector.Add (adCompany.chartboostLevelStart);}
		}
		
		if (((company & adCompany.chartboostMainMenu) > 0) && ((interstitialReady & adCompany.chartboostMainMenu) > 0) && Chartboost.hasInterstitial (CBLocation.MainMenu))
		{
			for (int i=0; i < Mathf.Min (100, remoteUpdate.mediation_chartboost_restart_prob); ++i) {companySelector.Add (adCompany.chartboostMainMenu);}
		}
		
		// Unity Ads is marked ready here, at selection time, whenever its zone reports ready.
		if (((company & adCompany.unityadsLevelStart) > 0) && Advertisement.isReady("defaultVideoAndPictureZone"))
		{
			for (int i=0; i < Mathf.Min (100, remoteUpdate.mediation_unityads_revive_prob); ++i)
			{
				interstitialReady |= adCompany.unityadsLevelStart;
				companySelector.Add (adCompany.unityadsLevelStart);
			}
		}
		
		if (((company & adCompany.unityadsMainMenu) > 0) && Advertisement.isReady("defaultVideoAndPictureZone"))
		{
			for (int i=0; i < Mathf.Min (100, remoteUpdate.mediation_unityads_restart_prob); ++i) {
				interstitialReady |= adCompany.unityadsMainMenu;
				companySelector.Add (adCompany.unityadsMainMenu);}
		}
		
		// Fills the remaining slots up to 100 with AdMob, the default network.
		for (int i = companySelector.Count; i < 100; ++i) {companySelector.Add (adCompany.admob);}
		
		UnityEngine.Random.seed = (int)(Time.realtimeSinceStartup*1000.0f);
		// Reseeds from real time, then picks uniformly from the list.
		return companySelector[UnityEngine.Random.Range (0, companySelector.Count)];
	}
	
	public static bool showInterstitial (adCompany company)
	{
		if (saveData.adsAreDisabled () || !remoteUpdate.enableInterstitials) {return false;}
		
		bool resetDelay = false;
		
		if ((interstitialReady & company) > 0)
		{
			// The gap is measured from interstitialTime, which is also restamped after each ad by
			// resetInterstitialLoader.
			if (Time.time-interstitialTime >= remoteUpdate.timeBetweenInterstitials.getVal() || resetDelay)
			{
				interstitialTime = Time.time;
				
				resetInterstitialLoader (company);
				
				interstitialVisible |= company;
				
				// Each branch calls resetAfterInterstitial right after asking the SDK to show the
				// ad, so ready bits and audio are restored without waiting for the ad to close.
				// For Unity Ads, the result callback runs the same reset again when the video
				// ends.
				if (company == adCompany.admob)
				{
					AdmobAd.Instance().ShowInterstitialAd();
					
					resetAfterInterstitial (company);
				}
				else if (company == adCompany.chartboostLevelStart)
				{
					Chartboost.showInterstitial(CBLocation.LevelStart);
					resetAfterInterstitial (company);
				}
				else if (company == adCompany.chartboostMainMenu)
				{
					Chartboost.showInterstitial(CBLocation.MainMenu);
					resetAfterInterstitial (company);
				}
				else if (company == adCompany.unityadsLevelStart)
				{
					Advertisement.Show ("defaultVideoAndPictureZone", new ShowOptions {
				    resultCallback = result => {
							resetAfterInterstitial (adCompany.unityadsLevelStart);
				    }});
					
					resetAfterInterstitial (company);
				}
				else if (company == adCompany.unityadsMainMenu)
				{
					Advertisement.Show ("defaultVideoAndPictureZone", new ShowOptions {
				    resultCallback = result => {
							resetAfterInterstitial (adCompany.unityadsMainMenu);
				    }});
					
					resetAfterInterstitial (company);
				}
				
				if (showMockup)
				{
					mockupState = 0;
					ad_interstitial_mockup.set (true);
				}
				
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Hides a visible banner and also drops its ready bit, so the banner cycle in update loads a
	/// fresh one instead of showing the old one again.
	/// </summary>
	public static void removeBanner (adCompany company)
	{
		if ((bannerVisible & company) > 0)
		{
			if (debug)	{ Debug.Log("\n\nremoveBanner\n\n"); }
			
			bannerViewTime = 0;
			
			bannerVisible &= ~company;
			bannerReady &= ~(company);
			
			if (company == adCompany.admob) {AdmobAd.Instance().HideBannerAd();}

			if (showMockup)
			{						
				if (showMockupDebug) {Debug.Log ("Hide banner");}
				ad_mockup.set (false);
				ad_mockup.hitBox.set(false);
			}
		}
	}
	
	/// <summary>
	/// Frees the coroutine guard so startLoadBanner may try again; the ready and loading bits are
	/// left unchanged.
	/// </summary>
	public static void bannerFailed (adCompany company)
	{
		loadingBannerIE &= ~company;
	}
	
	
	/// <summary>
	/// Closes the mockup, sets listener volume back to full, and clears the network's state through
	/// resetInterstitialLoader.
	/// </summary>
	public static void resetAfterInterstitial (adCompany company)
	{
		if (showMockup)
		{
			ad_interstitial_mockup.setAll (false);
		}
		
		AudioListener.volume = 1;
		
		resetInterstitialLoader (company);
	}
	
	/// <summary>
	/// Clears the network's loading, ready and visible bits and restarts the interstitial gap from
	/// now, which makes update preload a new ad for it.
	/// </summary>
	public static void resetInterstitialLoader (adCompany company)
	{
		loadingInterstitial &= ~company;
		interstitialReady &= ~company;
		interstitialVisible &= ~company;

		interstitialTime = Time.time;
	}
	
	/// <summary>
	/// Load-failure handler: frees the coroutine guard, then resets as for a finished ad, which
	/// also restarts the gap timer.
	/// </summary>
	public static void interstitialLoadFailed (adCompany company)
	{
		loadingInterstitialIE &= ~company;
		
		resetAfterInterstitial (company);
	}
	
	public static void leaveInterstitial (adCompany company)
	{
		resetAfterInterstitial (company);
	}
}
