// Shared by the SDK stand-ins in this folder: it stands in for the native side of the plug-ins, which answers a
// call a moment later, on the main thread, in a frame of the game (as UnitySendMessage does). Each answer is held
// with the time it falls due (Time.realtimeSinceStartup, simulated, which a paused game does not stop) and is
// handed over by Update in the first frame after that, from the object "__plugins" made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginAgent : MonoBehaviour
{
	public const float loadTime = 1f;	// an ad loads, a store answers
	public const float showTime = 0.5f;	// an ad is up on the (absent) screen

	static PluginAgent agent;

	List<float> dueTimes = new List<float>();
	List<Action> answers = new List<Action>();

	public static void later (float delay, Action answer)
	{
		if (agent == null)
		{
			agent = new GameObject("__plugins").AddComponent<PluginAgent>();
		}
		agent.dueTimes.Add(Time.realtimeSinceStartup + delay);
		agent.answers.Add(answer);
	}

	void Update ()
	{
		float now = Time.realtimeSinceStartup;
		for (int i = 0; i < answers.Count; ++i)
		{
			if (dueTimes[i] <= now)
			{
				Action answer = answers[i];
				dueTimes.RemoveAt(i);
				answers.RemoveAt(i);
				--i;
				answer();
			}
		}
	}
}
