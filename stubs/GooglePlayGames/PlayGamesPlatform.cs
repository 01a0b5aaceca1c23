// Stand-in for Google Play Games' PlayGamesPlatform (headless): signs in only the local account that GAME_GOOGLE_ACCOUNT names.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// One device, one signed-in account: the state is shared by every instance.
		static string account;
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		readonly PlayGamesLocalUser user;

		internal PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser(this);
		}

		/// <summary>
		/// The configuration is ignored here.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null)
			{
				Instance = new PlayGamesPlatform();
			}
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		internal bool IsAuthenticated { get { return account != null; } }

		/// <summary>
		/// Signs in from the GAME_GOOGLE_ACCOUNT variable, an empty one counting as signed out,
		/// instead of through Play Games services as the real platform does.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			string name = Environment.GetEnvironmentVariable("GAME_GOOGLE_ACCOUNT");
			account = string.IsNullOrEmpty(name) ? null : name;
			if (callback != null)
			{
				callback(account != null);
			}
		}

		public void SignOut()
		{
			account = null;
		}

		public string GetAccessToken()
		{
			return (account != null) ? "local-token:" + account : null;
		}

		public Achievement GetAchievement(string achievementId)
		{
			if (account == null)
			{
				return null;
			}
			double percent;
			progress.TryGetValue(achievementId, out percent);
			return new Achievement(achievementId, percent);
		}

		public void ReportProgress(string achievementId, double progressPercent, Action<bool> callback)
		{
			if (account != null)
			{
				double old;
				progress.TryGetValue(achievementId, out old);
				progress[achievementId] = Math.Max(old, progressPercent);
			}
			if (callback != null)
			{
				callback(account != null);
			}
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (account != null)
			{
				long old;
				if (!scores.TryGetValue(board, out old) || score > old)
				{
					scores[board] = score;
				}
			}
			if (callback != null)
			{
				callback(account != null);
			}
		}

		/// <summary>
		/// These UI calls only log local values; the real platform opens the Play Games screens.
		/// </summary>
		public void ShowAchievementsUI()
		{
			foreach (KeyValuePair<string, double> entry in progress)
			{
				Debug.Log(string.Format("Achievement {0}: {1}%", entry.Key, entry.Value));
			}
		}

		public void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> entry in scores)
			{
				Debug.Log(string.Format("Leaderboard {0}: {1}", entry.Key, entry.Value));
			}
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		public bool authenticated { get { return platform.IsAuthenticated; } }

		public void Authenticate(Action<bool> callback)
		{
			platform.Authenticate(callback, false);
		}
	}
}
