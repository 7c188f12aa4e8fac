// Stands in for Web, the game's client of its weekly tournament server (which has no address here):
// the server's part is done in memory. It keeps this player's best time per week and series, ranks it
// among three rivals whose times follow from the week and series, and counts the rewards and trophies
// that the past weeks' rankings give. A tournament week is the ISO week of the clock; its track
// ("trace", 1-4) follows from the week number. Like a network answer, each answer reaches the
// Success or Fail action that is set when it arrives, on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class Web
{
	public static Action<string> GetRankingSuccess, GetRankingFail, GetRewardsSuccess, GetRewardsFail,
		SendScoreSuccess, SendScoreFail, ReclaimRewardSuccess, ReclaimRewardFail,
		RankingTrophiesSuccess, RankingTrophiesFail, GetTrophiesSuccess, GetTrophiesFail;

	/// <summary>For tests: while set, every call answers through its Fail action.</summary>
	public static bool Offline;

	/// <summary>For tests: the server's clock (a test may set it back to race in a past week).</summary>
	public static Func<DateTime> Clock = () => DateTime.Now;

	class Runner : MonoBehaviour
	{
		void Update()
		{
			for (int n = answers.Count; n > 0; n--) answers.Dequeue()();
		}
	}

	class Entry
	{
		public string userId { get; set; }
		public string userName { get; set; }
		public float time { get; set; }
	}

	const int Series = 5, Tracks = 4;
	const string DateFormat = "dd/MM/yyyy HH:mm:ss";
	const string PlayerId = "player", PlayerName = "Player";
	static readonly string[] Rivals = { "Rival 1", "Rival 2", "Rival 3" };

	// This player's best time by week (its Monday) and series (1-5).
	static readonly Dictionary<KeyValuePair<DateTime, int>, float> best = new Dictionary<KeyValuePair<DateTime, int>, float>();
	static readonly HashSet<string> reclaimed = new HashSet<string>();
	static readonly Queue<Action> answers = new Queue<Action>();
	static GameObject runner;

	/// <summary>The ranking of a week of this year (int.MinValue: the current one).</summary>
	public static void GetRanking(int week)
	{
		DateTime now = Clock();
		int year = ISOWeek.GetYear(now);
		if (week == int.MinValue) week = ISOWeek.GetWeekOfYear(now);
		if (week < 1 || week > ISOWeek.GetWeeksInYear(year))
		{
			Answer(() => GetRankingFail, "No tournament week " + week);
			return;
		}
		Reply(() => GetRankingSuccess, () => GetRankingFail, () => RankingJson(ISOWeek.ToDateTime(year, week, DayOfWeek.Monday), now));
	}

	public static void SendScore(int serie, float time)
	{
		Reply(() => SendScoreSuccess, () => SendScoreFail, () => {
			DateTime now = Clock();
			KeyValuePair<DateTime, int> key = new KeyValuePair<DateTime, int>(Monday(now), serie);
			float old;
			if (!best.TryGetValue(key, out old) || time < old) best[key] = time;
			return JsonSerializer.Serialize(new { week = ISOWeek.GetWeekOfYear(now), serie, time = best[key] });
		});
	}

	public static void GetMyRewards()
	{
		Reply(() => GetRewardsSuccess, () => GetRewardsFail, () => JsonSerializer.Serialize(new { rewards = Rewards() }));
	}

	public static void ReclaimReward(string id)
	{
		if (!Offline && !Rewards().Any(r => r.id == id))
		{
			Answer(() => ReclaimRewardFail, "No reward " + id + " to reclaim");
			return;
		}
		Reply(() => ReclaimRewardSuccess, () => ReclaimRewardFail, () => {
			reclaimed.Add(id);
			return JsonSerializer.Serialize(new { id });
		});
	}

	/// <summary>This player's trophies: the past weeks won, by series.</summary>
	public static void GetMyTrophies()
	{
		Reply(() => GetTrophiesSuccess, () => GetTrophiesFail, () => {
			List<KeyValuePair<DateTime, int>> won = PastWeeks().Where(k => Ranking(k.Key, k.Value)[0].userId == PlayerId).ToList();
			return JsonSerializer.Serialize(new { trophies = Enumerable.Range(1, Series).Select(s => new { Serie = s, number = won.Count(k => k.Value == s) }) });
		});
	}

	/// <summary>Everyone's trophies, most first, over the past weeks this player raced in.</summary>
	public static void RankingTrophies()
	{
		Reply(() => RankingTrophiesSuccess, () => RankingTrophiesFail, () => {
			List<string> winners = PastWeeks().Select(k => Ranking(k.Key, k.Value)[0].userName).ToList();
			var ranking = new[] { PlayerName }.Concat(Rivals).Select(name => new { username = name, trophies = winners.Count(w => w == name) })
				.OrderByDescending(r => r.trophies).ToList();
			return JsonSerializer.Serialize(new { ranking });
		});
	}

	static string RankingJson(DateTime monday, DateTime now)
	{
		int week = ISOWeek.GetWeekOfYear(monday);
		// Each series holds one track entry, the week's, with its users fastest first.
		var series = Enumerable.Range(1, Series).Select(s => new[] { new { users = Ranking(monday, s) } });
		return JsonSerializer.Serialize(new {
			tournament = new {
				week,
				currentDate = now.ToString(DateFormat, CultureInfo.InvariantCulture),
				finishDate = monday.AddDays(7).ToString(DateFormat, CultureInfo.InvariantCulture)
			},
			trace = (week - 1) % Tracks + 1,
			series
		});
	}

	// The rivals (times of 80-140 s drawn from the week and series) and this player's best, fastest first.
	static List<Entry> Ranking(DateTime monday, int serie)
	{
		System.Random random = new System.Random((int)(monday.Ticks / TimeSpan.TicksPerDay) * 10 + serie);
		List<Entry> list = Rivals.Select((name, i) => new Entry { userId = "rival" + (i + 1), userName = name, time = 80f + (float)random.NextDouble() * 60f }).ToList();
		float time;
		if (best.TryGetValue(new KeyValuePair<DateTime, int>(monday, serie), out time)) list.Add(new Entry { userId = PlayerId, userName = PlayerName, time = time });
		return list.OrderBy(e => e.time).ToList();
	}

	// The weeks before this one in which this player sent a time, with the series.
	static IEnumerable<KeyValuePair<DateTime, int>> PastWeeks()
	{
		DateTime thisWeek = Monday(Clock());
		return best.Keys.Where(k => k.Key < thisWeek).OrderBy(k => k.Key).ThenBy(k => k.Value).ToList();
	}

	// One reward per past week and series raced, for the place reached, until reclaimed.
	static List<Reward> Rewards()
	{
		return PastWeeks()
			.Select(k => new Reward {
				id = k.Key.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "-" + k.Value,
				serie = k.Value,
				position = Ranking(k.Key, k.Value).FindIndex(e => e.userId == PlayerId) + 1
			})
			.Where(r => !reclaimed.Contains(r.id)).ToList();
	}

	class Reward
	{
		public string id { get; set; }
		public int serie { get; set; }
		public int position { get; set; }
	}

	static DateTime Monday(DateTime day)
	{
		return day.Date.AddDays(-(((int)day.DayOfWeek + 6) % 7));
	}

	static void Reply(Func<Action<string>> success, Func<Action<string>> fail, Func<string> body)
	{
		if (Offline) Answer(fail, "Offline: the ranking server cannot be reached");
		else Answer(success, body());
	}

	static void Answer(Func<Action<string>> handler, string text)
	{
		if (runner == null)
		{
			answers.Clear();   // a new runner means the engine was reset: answers still on their way are dropped
			runner = new GameObject("Web", typeof(Runner));
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		answers.Enqueue(() => {
			Action<string> h = handler();
			if (h != null) h(text);
		});
	}
}
