// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi), a sign-in,
// achievements and leaderboard service: sign-in succeeds; reported achievements and scores are kept
// in memory and logged, and the Show...UI calls log them.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; }
		public readonly List<string> achievements = new List<string>();
		public readonly List<(string board, long score)> scores = new List<(string, long)>();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
		public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		/// <summary>
		/// Sign-in always succeeds and the callback runs before Authenticate returns, unlike the
		/// real plug-in, where sign-in can fail.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Play Games: signed in");
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!achievements.Contains(achievementID)) achievements.Add(achievementID);
			Debug.Log("Play Games: achievement " + achievementID + " " + progress + "%");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add((board, score));
			Debug.Log("Play Games: score " + score + " on " + board);
			callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback) =>
			callback(achievements.Select(id => (IAchievement)new Achievement { id = id }).ToArray());

		/// <summary>
		/// Only logs, unlike the real call, which opens the Play Games achievements screen.
		/// </summary>
		public void ShowAchievementsUI() => Debug.Log("Play Games: achievements [" + string.Join(", ", achievements) + "]");

		public void ShowLeaderboardUI() => Debug.Log("Play Games: leaderboard [" + string.Join(", ", scores.Select(s => s.board + " " + s.score)) + "]");

		private class Achievement : IAchievement
		{
			public string id { get; set; }
		}
	}
}
