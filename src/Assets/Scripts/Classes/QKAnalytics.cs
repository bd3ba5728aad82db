/*
 * Collects analytics events in a shared queue and sends at most one per interval, unless forced.
 * processQueue picks one queued event at random, passes it to sendHit and clears the rest. sendHit
 * forwards only when the analytics settings flag, analyticsInitialized and
 * remoteUpdate.enableAnalytics all hold.
 */
using UnityEngine;
using System.Collections.Generic;

public struct QKanalytic {
    public string cat;
    public string action;
    public string label;
    public int value;

    public QKanalytic (string _cat, string _action, string _label, int _value) {
        this.cat = _cat;
        this.action = _action;
        this.label = _label;
        this.value = _value;
    }
}

public class QKanalytics {

    /// <summary>
    /// Static and shared by every caller; each send empties it, so all events except the chosen one
    /// are dropped.
    /// </summary>
    public static List<QKanalytic> queuedHits = new List<QKanalytic>();

    public static float lastTime = 0;
    public static string lastAction;
    public static string lastCategory;
    public static int hitCount = 0;

	public static bool analyticsInitialized = false;
    public static int version = 0;

    public static void processQueue(bool force = false){
        if(queuedHits.Count > 0){
            if(force || Time.time - lastHitTime > remoteUpdate.analyticsInterval) {
                // Reseeds Unity's global generator from real elapsed milliseconds, which also
                // changes what other Random callers get.
                Random.seed = (int)(Time.realtimeSinceStartup * 1000f);
                int index = Random.Range(0, queuedHits.Count);
                sendHit(queuedHits[index].cat, queuedHits[index].action, queuedHits[index].label, queuedHits[index].value);
                queuedHits.Clear();
                lastHitTime = Time.time;
            }            
        }
    }

    public static void sendHit(string category, string action, string label, int value){
		// Masks the settings bit field with the analytics flag; a nonzero result means that
		// setting is on.
		if ((saveData.data.settings.getSettingsType() & settingsType.analytics) > 0 && analyticsInitialized && remoteUpdate.enableAnalytics) {
            if(Debug.isDebugBuild)
    		    Debug.Log ("Attempting analytics hit...");

            Analytics.gua.sendEventHit(category, action, label, value);
        }
    }

    public static float timeChecker = -1;
    public static bool coolDown = false;
    public static float coolDownTime = 0;
    public static int coolDownCount = 0;
    public static bool tooManyCooldowns = false;
    /// <summary>
    /// Starts at -1000, so on the first call Time.time + 1000 exceeds any interval below that and
    /// the check passes.
    /// </summary>
    public static float lastHitTime = -1000;
}
