// Stand-ins for the two plug-ins, services that are not rebuilt here: Google Play Games (sign-in,
// leaderboards, achievements, printed when unlocked) and Google Analytics (session and screen hits,
// printed). Also the empty namespace of the localisation plug-in, which the scripts name but do not use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>Sign-in succeeds only when PLAY_GAMES_ACCOUNT names an account. The account's best
	/// score per leaderboard and its unlocked achievements are kept for the run. Progress is on
	/// Unity's scale of 0 to 100: 100 unlocks an achievement.</summary>
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
		static readonly Dictionary<string, HashSet<string>> achievements = new Dictionary<string, HashSet<string>>();
		string account;

		public static PlayGamesPlatform Instance { get; private set; }

		/// <summary>Makes a new platform the active one, signed out.</summary>
		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return account != null; } }

		/// <summary>Best scores kept for the signed-in account, by leaderboard id.</summary>
		public IReadOnlyDictionary<string, long> Scores { get { return Account(scores); } }

		/// <summary>Achievements the signed-in account unlocked.</summary>
		public IReadOnlyCollection<string> Achievements { get { return Account(achievements); } }

		public void Authenticate(Action<bool> callback)
		{
			string name = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT");
			account = string.IsNullOrEmpty(name) ? null : name;
			callback(authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (authenticated)
			{
				Dictionary<string, long> kept = Account(scores);
				kept[board] = kept.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
			}
			callback(authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (authenticated && progress >= 100.0 && Account(achievements).Add(achievementID))
			{
				Console.WriteLine("[play games] achievement unlocked: " + achievementID);
			}
			callback(authenticated);
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[play games] leaderboards of " + account + ": " +
				(Scores.Count == 0 ? "no scores yet" : string.Join(", ", Scores.Select(s => s.Key + " = " + s.Value))));
		}

		T Account<T>(Dictionary<string, T> perAccount) where T : new()
		{
			if (account == null)
			{
				return new T();
			}
			if (!perAccount.TryGetValue(account, out T kept))
			{
				perAccount[account] = kept = new T();
			}
			return kept;
		}
	}
}

/// <summary>The analytics object of the scene; prints the hit it would send.</summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	void Awake()
	{
		instance = this;
	}

	public void StartSession()
	{
		Console.WriteLine("[analytics] session start");
	}

	public void LogScreen(string title)
	{
		Console.WriteLine("[analytics] screen: " + title);
	}
}

// No member of it is used: one internal type keeps the namespace in the assembly.
namespace I2.Loc
{
	internal static class Namespace { }
}
