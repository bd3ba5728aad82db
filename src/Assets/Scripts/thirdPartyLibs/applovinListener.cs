/*
 * Maps AppLovin event strings to ad callbacks: interstitial events go to ads tagged applovin, and
 * rewarded-video events go to unityAds; unrecognised strings are ignored.
 */
using UnityEngine;
using System;

public class applovinListener : MonoBehaviour {

    void onAppLovinEventReceived(String ev)
    {
        //**** interstital
        if (String.Equals(ev, "LOADEDINTER"))
            ads.interstitialReceived(adCompany.applovin);
        else if (String.Equals(ev, "LOADINTERFAILED"))
            ads.interstitialLoadFailed(adCompany.applovin);
        else if (String.Equals(ev, "CLICKED") || String.Equals(ev, "HIDDENINTER"))
            ads.leaveInterstitial(adCompany.applovin);

        //*** rewarded videos
        else if(ev.Contains("REWARDAPPROVED"))
            unityAds.giveReward("ApplovinAds");
        else if(ev.Equals("HIDDENREWARDED"))
            unityAds.incentivizedAdShown();
        else if(ev.Equals("USERCLOSEDEARLY"))
            unityAds.incentivizedAdShown(); // don't give reward
    }

}
