// Stand-in for the Chartboost SDK (namespace ChartboostSDK: Chartboost, CBLocation), the members that ads.cs,
// unityAds.cs and the game's chartboostListener use. There is no ad network here, and every request is filled:
// caching a location makes its ad ready a moment later (didCacheInterstitial); showing one draws nothing, writes
// "shown" to the log and a moment later reports it dismissed (a rewarded video first reports it completed).
// As the SDK does, it hands its events to the game as static C# events, raised in a frame of the game (PluginAgent).
// The SDK's enums CBImpressionError and CBStatusBarBehavior are in src/Plugins/Chartboost/Scripts/CBEnums.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		public static readonly CBLocation LevelStart = new CBLocation("Level Start");
		public static readonly CBLocation MainMenu = new CBLocation("Main Menu");

		readonly string name;

		CBLocation (string name)
		{
			this.name = name;
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;

		static bool autoCache = true;
		static List<CBLocation> interstitials = new List<CBLocation>();
		static List<CBLocation> rewardedVideos = new List<CBLocation>();

		// with auto-caching on, a location is cached again after its ad is dismissed
		public static void setAutoCacheAds (bool autoCacheAds)
		{
			autoCache = autoCacheAds;
		}

		public static void cacheInterstitial (CBLocation location)
		{
			PluginAgent.later(PluginAgent.loadTime, () => {
				if (!interstitials.Contains(location)) { interstitials.Add(location); }
				didCacheInterstitial?.Invoke(location);
			});
		}

		public static bool hasInterstitial (CBLocation location)
		{
			return interstitials.Contains(location);
		}

		// like the SDK, a location that is not cached is loaded and shown
		public static void showInterstitial (CBLocation location)
		{
			interstitials.Remove(location);
			Debug.Log("Chartboost interstitial shown: " + location);
			PluginAgent.later(PluginAgent.showTime, () => {
				didDismissInterstitial?.Invoke(location);
				if (autoCache) { cacheInterstitial(location); }
			});
		}

		public static void cacheRewardedVideo (CBLocation location)
		{
			PluginAgent.later(PluginAgent.loadTime, () => {
				if (!rewardedVideos.Contains(location)) { rewardedVideos.Add(location); }
			});
		}

		public static bool hasRewardedVideo (CBLocation location)
		{
			return rewardedVideos.Contains(location);
		}

		// the reward amount is set on Chartboost's dashboard, which is not here: it is 0 (the game pays its own)
		public static void showRewardedVideo (CBLocation location)
		{
			rewardedVideos.Remove(location);
			Debug.Log("Chartboost rewarded video shown: " + location);
			PluginAgent.later(PluginAgent.showTime, () => {
				didCompleteRewardedVideo?.Invoke(location, 0);
				didDismissRewardedVideo?.Invoke(location);
				if (autoCache) { cacheRewardedVideo(location); }
			});
		}
	}
}
