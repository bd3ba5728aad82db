// Stand-in for the Unity 4 engine (UnityEngine): Application. Opens nothing and quits nothing:
// OpenURL and Quit are recorded (lastOpenedURL, quitRequested) and logged.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Host-set folder for saved data (PlayerPrefs keeps its file here).
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "QuestKeeper");

		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static string lastOpenedURL;
		public static bool quitRequested;

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
		}
	}
}
