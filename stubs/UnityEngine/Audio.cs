// Stand-in for the Unity 4 engine (UnityEngine): AudioClip, AudioSource, AudioListener. Nothing is heard:
// a played clip counts as playing for its nominal length (Engine.clipLengths, 1 s by default) unless it loops.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip() { }

		public float length { get { return Engine.ClipLength(name); } }
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		double started;
		AudioClip playingClip;

		// Another clip stops the one playing.
		public AudioClip clip { get { return playingClip; } set { if (!ReferenceEquals(value, playingClip)) playing = false; playingClip = value; } }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		// Audio runs on real time: it does not stop when timeScale is 0.
		public bool isPlaying { get { return playing && clip != null && (loop || Time.real - started < clip.length); } }

		public void Play()
		{
			playing = clip != null;
			started = Time.real;
		}

		public void Stop() { playing = false; }

		// The scene's source holds its clip: a blank one named after its object.
		internal override void MakeBlank() { playingClip = new AudioClip { name = gameObject.name }; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
