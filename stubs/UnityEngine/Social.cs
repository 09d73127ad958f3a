// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), a sign-in and
// leaderboard service, as Unity's own local implementation: it authenticates a local user, keeps the
// reported scores per board and loads them ranked, highest first. Callbacks answer at once.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
	public enum UserScope { Global = 0, FriendsOnly = 1 }

	public struct Range
	{
		public int from, count;
		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}

	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		UserScope userScope { get; set; }
		IScore[] scores { get; }
		IScore localUserScore { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public string userID { get; set; }
			public int rank { get; set; }
		}

		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string id { get { return "0"; } }
			public string userName { get { return "Local Player"; } }
			/// <summary>
			/// Sign-in succeeds at once, every time, with a fixed id and name; on a device, Unity
			/// passes authentication to the platform's service, which can fail or wait for the
			/// user.
			/// </summary>
			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		}

		sealed class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public Range range { get; set; }
			public TimeScope timeScope { get; set; }
			public UserScope userScope { get; set; }
			public IScore[] scores { get; private set; }
			public IScore localUserScore { get; private set; }
			public void LoadScores(Action<bool> callback)
			{
				List<Score> ranked = Ranked(id);
				List<IScore> page = new List<IScore>();
				foreach (Score s in ranked) if (s.rank >= range.from && s.rank < range.from + range.count) page.Add(s);
				scores = page.ToArray();
				localUserScore = ranked.Find(s => s.userID == localUser.id) ?? new Score { leaderboardID = id, userID = localUser.id };
				callback(ranked.Count > 0);
			}
		}

		static readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();
		static LocalUser user = new LocalUser();
		static Social() { Host.OnReset(() => { boards.Clear(); user = new LocalUser(); }); }

		static List<Score> Ranked(string board)
		{
			List<Score> list;
			if (!boards.TryGetValue(board ?? string.Empty, out list)) return new List<Score>();
			list.Sort((a, b) => b.value.CompareTo(a.value));
			for (int i = 0; i < list.Count; i++) list[i].rank = i + 1;
			return new List<Score>(list);
		}

		public static ILocalUser localUser { get { return user; } }
		public static ILeaderboard CreateLeaderboard() { return new Leaderboard { range = new Range(1, 10) }; }
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) ReportScore(localUser.id, score, board);
			callback(user.authenticated);
		}
		// Stand-in only: a score of another player on this device's board.
		public static void ReportScore(string userID, long score, string board)
		{
			if (!boards.ContainsKey(board ?? string.Empty)) boards[board ?? string.Empty] = new List<Score>();
			boards[board ?? string.Empty].Add(new Score { leaderboardID = board, value = score, userID = userID });
		}
		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
	}
}
