// Stand-in for Unity Ads 1.x (namespace UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult), the
// members that ads.cs and unityAds.cs use. There is no ad network here, and every zone is filled: after Initialize
// (the game's placeholder id is taken as given) an ad is ready a moment later; Show draws nothing, writes "shown" to
// the log and a moment later hands the result to the caller's resultCallback (Finished; Failed if none was ready),
// as the SDK does, in a frame of the game (PluginAgent). The next ad is ready a moment after that.
// ShowOptions.pause is kept but not acted on: the ad is up only a moment and nothing plays.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed = 0, Finished = 2 }	// Skipped (1) is never reported here

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized = false;
		static float readyTime;

		public static bool isSupported { get { return true; } }

		public static bool allowPrecache { get; set; }

		public static void Initialize (string appId, bool testMode)
		{
			initialized = true;
			readyTime = Time.realtimeSinceStartup + PluginAgent.loadTime;
		}

		public static bool isReady (string zoneId)
		{
			return initialized && Time.realtimeSinceStartup >= readyTime;
		}

		public static void Show (string zoneId, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (isReady(zoneId))
			{
				result = ShowResult.Finished;
				Debug.Log("Unity Ads shown: " + zoneId);
				readyTime = Time.realtimeSinceStartup + PluginAgent.showTime + PluginAgent.loadTime;
			}
			PluginAgent.later(PluginAgent.showTime, () => {
				if (options != null && options.resultCallback != null) { options.resultCallback(result); }
			});
		}
	}
}
