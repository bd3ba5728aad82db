// Stand-in for the Google Universal Analytics plug-in (Strobotnik's GoogleUniversalAnalytics), the client that the
// game's Analytics component holds as Analytics.gua. Nothing leaves the machine: each event hit is written to the
// log (Debug.Log) as "analytics hit: category/action/label/value", unless analyticsDisabled is set.
using UnityEngine;

public class GoogleUniversalAnalytics
{
	static GoogleUniversalAnalytics instance;

	public static GoogleUniversalAnalytics Instance
	{
		get
		{
			if (instance == null) { instance = new GoogleUniversalAnalytics(); }
			return instance;
		}
	}

	public bool analyticsDisabled = false;

	public void sendEventHit (string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		if (analyticsDisabled) { return; }

		Debug.Log("analytics hit: " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + eventValue);
	}
}
