// Stand-in for the Unity 4 engine (UnityEngine): Debug. Lines go to logHandler when the host sets one,
// otherwise they are dropped; nothing is kept in memory.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static Action<string> logHandler;

		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Emit(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Emit("Error: " + (message == null ? "Null" : message.ToString())); }

		// Nothing is drawn.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

		static void Emit(string line)
		{
			Action<string> h = logHandler;
			if (h != null) h(line);
		}
	}
}
