// Stand-in for Google Play Games sign-in and the Social API: no server; it keeps what is posted
// and says which screen would show.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// This is a plain field that starts null here, so every Social call throws until something
		/// sets it; Unity's Social.Active instead falls back to a default local platform.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}

namespace GooglePlayGames
{
	/// <summary>The platform and its local user; the user signs in when asked, unless refuseSignIn is set.</summary>
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public bool refuseSignIn;
		public string screen;
		public Dictionary<string, long> scores = new Dictionary<string, long>();
		public Dictionary<string, double> progress = new Dictionary<string, double>();

		public static void Activate()
		{
			if (!(UnityEngine.Social.Active is PlayGamesPlatform)) UnityEngine.Social.Active = new PlayGamesPlatform();
		}

		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !refuseSignIn;
			callback(authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			this.progress[achievementID] = progress;
			callback(true);
		}

		public void ShowAchievementsUI() => screen = "achievements";
		public void ShowLeaderboardUI(string board) => screen = "leaderboard " + board;
	}
}

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener { }

	public interface AppStateClient
	{
		void LoadState(int slot, OnStateLoadedListener listener);
		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value)
		{
			if (value == null) throw new ArgumentNullException();
			return value;
		}
	}
}
