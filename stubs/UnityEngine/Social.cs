// Stand-in for the Unity 4 engine (UnityEngine, UnityEngine.SocialPlatforms): Social (Game Center).
// There is no sign-in to be had here: authentication and score reports call back false at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: Game Center sign-in is not available");
				if (callback != null) callback(false);
			}
		}

		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
		}

		static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore(" + score + ", " + board + "): not signed in");
			if (callback != null) callback(false);
		}

		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI: Game Center is not available"); }
	}
}
