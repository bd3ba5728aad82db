// Stand-in for the Unity 4 engine (UnityEngine): the engine loop on simulated time, and Time.
// `Engine` is not a Unity class: it is the small host-facing part of the stand-in (Reset, Frame, Run,
// ApplicationPause, errors, clipLengths) that does what the Unity player does between the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Animation> animations = new List<Animation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool steppingCoroutines;
		internal static readonly HashSet<string> namesUsed = new HashSet<string>();

		// Exceptions thrown by the scripts' messages and coroutines: logged and kept, the frame goes on (as in Unity).
		public static readonly List<Exception> errors = new List<Exception>();

		// Nominal length in seconds of an animation or audio clip, by name; 1 s when absent.
		public static readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>();

		internal static float ClipLength(string name)
		{
			float l;
			return name != null && clipLengths.TryGetValue(name, out l) ? l : 1f;
		}

		// Everything destroyed, time at 0, timeScale 1, no shader globals, no input held.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) g.DestroyNow();
			objects.Clear();
			namesUsed.Clear();
			behaviours.Clear();
			animations.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			errors.Clear();
			clipLengths.Clear();
			Time.Reset();
			Shader.ResetGlobals();
			Resources.Reset();
			AudioListener.volume = 1f;
			Input.Reset();
		}

		// One rendered frame of 1/Application.targetFrameRate s (1/60 s when that is not set).
		public static void Frame()
		{
			float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
			Time.BeginFrame(dt);
			StartNew();
			while (Time.NextFixedStep())
			{
				StartNew();
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (Live(b)) b.Call("FixedUpdate");
			}
			StartNew();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b)) b.Call("Update");
			StepCoroutines();
			foreach (Animation a in animations.ToArray())
				if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy) a.Step(Time.deltaTime);
			foreach (Object o in pendingDestroy.ToArray()) Object.DestroyImmediate(o);
			pendingDestroy.Clear();
			behaviours.RemoveAll(b => b.destroyed);
			animations.RemoveAll(a => a.destroyed);
			Input.NextFrame();
		}

		// Frames until that much simulated real time has passed, or until the frame in which the game asked to quit.
		public static void Run(float seconds)
		{
			double end = Time.real + seconds;
			while (Time.real < end - 1e-6 && !Application.quitRequested) Frame();
		}

		// The application goes to the background (true) or comes back (false).
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) b.Call("OnApplicationPause", paused);
		}

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogError(e.ToString());
		}

		static bool Live(MonoBehaviour b) { return b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		// Start once, before the first FixedUpdate/Update, on new enabled behaviours of active objects.
		static void StartNew()
		{
			bool more = true;
			while (more)
			{
				more = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
					b.started = true;
					more = true;
					b.Call("Start");
				}
			}
		}

		// `yield return null` (or any other value) goes on next frame; a nested coroutine is waited for.
		static void StepCoroutines()
		{
			steppingCoroutines = true;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.lastFrame == Time.frameCount) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.waitingOn != null && !c.waitingOn.done) continue;
				c.Step();
			}
			steppingCoroutines = false;
			coroutines.RemoveAll(c => c.done);
		}
	}

	public static class Time
	{
		internal static double now;
		internal static double real;
		static double fixedNow;
		static float frameDelta;
		static bool inFixedStep;

		// Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
		public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			now = real = fixedNow = 0;
			frameDelta = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			real += dt;
			frameDelta = dt * timeScale;
			now += frameDelta;
		}

		internal static bool NextFixedStep()
		{
			inFixedStep = timeScale > 0f && fixedNow + fixedDeltaTime <= now + 1e-6;
			if (inFixedStep) fixedNow += fixedDeltaTime;
			return inFixedStep;
		}
	}
}
