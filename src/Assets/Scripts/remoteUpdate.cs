using UnityEngine;

// the game's switches and numbers that a remote configuration may change
public class remoteUpdate
{
	public static bool doUpdate = false;
	public static bool thisAppUpToDate = true;
	public static string updateURL = "https://play.google.com/store/apps/details?id=com.quanolix.questkeeper";
	public static string rateURL = "https://play.google.com/store/apps/details?id=com.quanolix.questkeeper";
	
	public static bool enableAnalytics = true;
	public static bool enableBanners = true;
	public static bool enableInterstitials = true;
	public static bool enableIncentivizedAds = true;
	public static bool enableIAP = true;
	public static bool enableGameCenter = true;
	public static bool interstitialsAfterRevive = true;
	public static bool bannerRequiresFirstDeath = true;
	public static bool showCoinsCurrency = false;
	public static bool showNoAdsCurrency = false;
	public static string bannerType = "smart";
	
	/// <summary>
	/// These stay null until setup runs, so setup must come before any read.
	/// </summary>
	public static intVal timeBetweenInterstitials;		// seconds
	public static intVal bannerRefreshTime;				// seconds
	public static intVal unityAdsInterstitialRewardVal;	// seconds without interstitials after a rewarded video
	public static intVal incentivizedAdValue;			// coins for a rewarded video
	public static intVal purchaseCoinsAmount;			// coins in coins_500
	
	// percentages of the interstitials and rewarded videos that each company gets; AdMob fills the rest
	public static int mediation_chartboost_reward_prob = 50;
	/// <summary>
	/// Revive and restart each assign 30 + 30 here, which leaves 40 for the rest under the rule
	/// above.
	/// </summary>
	public static int mediation_chartboost_revive_prob = 30;
	public static int mediation_chartboost_restart_prob = 30;
	public static int mediation_unityads_revive_prob = 30;
	public static int mediation_unityads_restart_prob = 30;
	
	public static float analyticsInterval = 30;			// seconds between analytics hits
	public static float minLagForFreeRevive = 0.25f;	// seconds one physics tick must take to count as lag
	public static float pitSensitivity = 3.5f;			// how far from a pit's centre (0-5) you still fall
	
	/// <summary>
	/// Defaults are 90 s between interstitials, 30 s banner refresh, 180 s ad-free after a rewarded
	/// video, 20 coins per video and 500 per purchase.
	/// </summary>
	public static void setup(){
		timeBetweenInterstitials = new intVal(90);
		bannerRefreshTime = new intVal(30);
		unityAdsInterstitialRewardVal = new intVal(180);
		incentivizedAdValue = new intVal(20);
		purchaseCoinsAmount = new intVal(500);
		doUpdate = false;
	}
	
	/// <summary>
	/// This only clears the request flag; no value is changed here.
	/// </summary>
	public static void update(){
		if(doUpdate){
			doUpdate = false;
		}
	}
}
