// Stand-in for the Unity 4 engine (UnityEngine): Animation, AnimationState. Nothing moves: a played state
// advances its time each frame by deltaTime*speed and stops at the end of its nominal length
// (Engine.clipLengths, 1 s by default), rewound, as a clip of the default wrap mode does.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal readonly List<Transform> mixingTransforms = new List<Transform>();

		public string name { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public int layer { get; set; }
		public float length { get { return Engine.ClipLength(name); } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		public void AddMixingTransform(Transform mix) { mixingTransforms.Add(mix); }

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public bool playAutomatically { get; set; } = true;

		// A clip the scene would have held: any name has a state.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

		// Stops the other states of the same layer; a state already playing goes on.
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in states.Values)
				if (o != s && o.layer == s.layer) Stop(o);
			s.enabled = true;
			return true;
		}

		// No blending here: as Play.
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop() { foreach (AnimationState s in states.Values) Stop(s); }
		public void Stop(string name) { Stop(this[name]); }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0f; }
		public void Rewind(string name) { this[name].time = 0f; }

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		internal void Step(float dt)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time >= s.length || s.time < 0f) Stop(s);
			}
		}

		internal override void AfterCopy()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in states) copy[kv.Key] = kv.Value.Copy();
			states = copy;
		}
	}
}
