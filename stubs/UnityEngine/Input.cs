// Stand-in for the Unity 4 engine (UnityEngine): Input, KeyCode, DeviceOrientation.
// The state is set by the host or the tests (SetMouse, SetKey, Reset, deviceOrientation);
// the engine loop calls NextFrame() at the end of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
	}

	public enum DeviceOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		FaceUp = 5,
		FaceDown = 6,
	}

	public static class Input
	{
		static readonly bool[] mouse = new bool[3];
		static readonly bool[] mouseLast = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysLast = new HashSet<KeyCode>();
		static Vector3 mousePos;

		// Host-set; a phone held upright by default.
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;

		// Pixels, origin at the bottom left of the screen; z is 0.
		public static Vector3 mousePosition { get { return mousePos; } }

		public static bool GetMouseButton(int button) { return Valid(button) && mouse[button]; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysLast.Contains(key); }

		// True while any key or mouse button is held.
		public static bool anyKey { get { return keys.Count > 0 || mouse[0] || mouse[1] || mouse[2]; } }

		static bool Valid(int button) { return button >= 0 && button < 3; }

		// Host-facing: mouse button 0 (the finger) and the pointer position in pixels.
		public static void SetMouse(bool down, Vector3 position)
		{
			mouse[0] = down;
			mousePos = new Vector3(position.x, position.y, 0f);
		}

		// Host-facing: hold or release a key.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		// Host-facing: nothing held, pointer at the origin, device upright, no history.
		public static void Reset()
		{
			for (int i = 0; i < 3; i++) { mouse[i] = false; mouseLast[i] = false; }
			keys.Clear();
			keysLast.Clear();
			mousePos = Vector3.zero;
			deviceOrientation = DeviceOrientation.Portrait;
		}

		// Called by the engine loop at the end of each frame: this frame's state becomes last frame's,
		// so the ...Down/...Up queries are true exactly in the frame where the change happened.
		public static void NextFrame()
		{
			for (int i = 0; i < 3; i++) mouseLast[i] = mouse[i];
			keysLast.Clear();
			keysLast.UnionWith(keys);
		}
	}
}
