/*
 * Wraps Unity Ads and Chartboost rewarded videos behind static methods. setup initializes Unity
 * Ads where supported and caches a Chartboost video. showIncentivisedAd picks a network by a
 * weighted draw from a 100-entry list and shows that network's video. A finished Unity video calls
 * giveReward, which credits money, resets menu and death-screen state, saves, and sends an
 * analytics hit. After every Unity result, the Chartboost cache is refilled. Remote-update values
 * gate availability and set both the reward amount and the Chartboost share.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;


public class unityAds : MonoBehaviour  {


    /// <summary>
    /// Set true after the first Unity ad result and never reset here.
    /// </summary>
    public static bool adWasShown = false;

    public static List<adCompany> incentivizedAdList = new List<adCompany>();

    /// <summary>
    /// True only when the platform supports Unity Ads and remote config enables rewarded ads.
    /// </summary>
    public static bool canShowIncentivisedAds() {
        if (Advertisement.isSupported && remoteUpdate.enableIncentivizedAds) {
            return true;
        }
        return false;
    }

    public static void setup() {
        if (Advertisement.isSupported) {
                Advertisement.allowPrecache = true;
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        preloadRewardVideo();
    }

    /// <summary>
    /// Readiness covers only the Unity "rewardedVideoZone", not Chartboost.
    /// </summary>
    public static bool incentivisedAdIsReady() {
        if (!canShowIncentivisedAds()) return false;
        return Advertisement.isReady("rewardedVideoZone");
    }

    /// <summary>
    /// adType becomes the analytics label for the hit, so each network reports under its own name.
    /// </summary>
    public static void giveReward(string adType) {
        saveData.data.giveMoney(remoteUpdate.incentivizedAdValue.getVal());
        sound.play(sound.thisScript.purchase);
        if (death.subState == deathScreenState.show) { death.subState = deathScreenState.show_init; }
        questMenu.lastItem = -1;
        itemMenu.lastItem = -1;
        saveData.save();
        QKanalytics.queuedHits.Add(new QKanalytic(adType, "View_incentivised", "True",1));
        QKanalytics.processQueue(true);
        ads.viewUnityAd();
    }


    public static void checkShouldForcePreload() {
        if (!adWasShown) {
            adWasShown = true;
        }
        preloadRewardVideo();
    }

    public static void incentivizedAdShown() {
        checkShouldForcePreload();
    }

    /// <summary>
    /// Caches only when Chartboost has a nonzero share and no video is already cached.
    /// </summary>
    public static void preloadRewardVideo() {
        if (remoteUpdate.mediation_chartboost_reward_prob > 0 && !ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
            ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
        }
    }

    public static void showIncentivisedAd() {
        // The list is rebuilt on each call. With a share of 30 and a cached Chartboost video, it
        // holds 30 chartboost entries and then 70 unity entries. With no cached video, all 100 are
        // unity, and a share above 100 is capped.
        incentivizedAdList.Clear();
        if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
            for (int i = 0; i < Mathf.Min(100, remoteUpdate.mediation_chartboost_reward_prob); ++i) {
                incentivizedAdList.Add(adCompany.chartboost);
            }
        }
        for (int i = incentivizedAdList.Count; i < 100; ++i) {
            incentivizedAdList.Add(adCompany.unity);
        }
        // Reseeds from milliseconds since startup before drawing an index.
        UnityEngine.Random.seed = (int)(Time.realtimeSinceStartup * 1000);
        adCompany next = incentivizedAdList[UnityEngine.Random.Range(0,incentivizedAdList.Count)];
        if (input.showInputDebug) {
            QKdebug.forceLog(next.ToString());
        }
        if (next == adCompany.unity) {
            showUnityIncentivizedAd();
        } else if (next == adCompany.chartboost) {
            showChartboostIncentivizedAd();
        }
    }

    public static void showChartboostIncentivizedAd() {
        ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
    }

    public static void showUnityIncentivizedAd() {
        ShowOptions options = new ShowOptions();
        options.pause = true;
        // The reward is given only on Finished, while skipped or failed results still refill the
        // Chartboost cache.
        options.resultCallback = delegate (ShowResult result) {
            if (result == ShowResult.Finished) {
                giveReward("UnityAds");
            }
            incentivizedAdShown();
            return;
        };
        Advertisement.Show("rewardedVideoZone", options);
    }
        



}
