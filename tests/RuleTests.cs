/*
 * Checks the game's rules through StatsObject, Utility, PlayerPrefs keys and scripted menu input.
 * Each test sets keys or raw server stats, drives the game with Do commands and then asserts on
 * stored keys, returned numbers or the screen text Do returns. World builds a StatsObject from raw
 * server text, and most tests share WorldStats.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game's rules: stats, times, the world list, the top ten, jumps, posting.
public class RuleTests : GameTest
{
	// overall best; best, total time, finished runs and tries of Blanc, Jaune, Rouge, Brun, Noir, Vert
	private const string WorldStats = "15\n\n30\n\n20\n\n25\n0\n90\n0\n40\n0\n100\n0\n3\n0\n2\n0\n4\n0\n6\n1\n2\n0\n16";

	/// <summary>
	/// The raw text must be set before FillWithWorldStats reads it.
	/// </summary>
	private static StatsObject World (string raw)
	{
		StatsObject stats = new StatsObject();
		stats.SetStatsRaw(raw);
		stats.FillWithWorldStats();
		return stats;
	}

	[Fact]
	public void LocalStatsComeFromTheTotalsAndTheTopTen ()
	{
		StatsObject stats = new StatsObject();
		stats.FillWithLocalStats();
		// With no keys stored, the average, finish count and success rate are all zero.
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { stats.GetAverageTime(), stats.GetTotalFinish(), stats.GetSuccessRate() });
		PlayerPrefs.SetInt("RougetotalFinish", 2);
		PlayerPrefs.SetFloat("RougetotalTime", 60);
		PlayerPrefs.SetInt("RougetotalTry", 4);
		PlayerPrefs.SetInt("NoirtotalFinish", 1);
		PlayerPrefs.SetFloat("NoirtotalTime", 10);
		PlayerPrefs.SetInt("NoirtotalTry", 1);
		PlayerPrefs.SetInt("VerttotalTry", 3);
		// Ranks 1 to 4 hold Noir 10, Rouge 20, Noir 30 and Rouge 40.
		string[] colors = { "Noir", "Rouge", "Noir", "Rouge" };
		for (int rank = 1; rank <= 4; rank++)
		{
			PlayerPrefs.SetString(rank + "Color", colors[rank - 1]);
			PlayerPrefs.SetFloat(rank + "Time", rank * 10);
		}
		stats.FillWithLocalStats();
		// The best time comes from rank 1. The average is 70 total seconds over 3 finishes, and
		// the rate is 3 finishes over 4+1+3 tries.
		Assert.Equal(10f, stats.GetBestTime());
		Assert.Equal(70f / 3, stats.GetAverageTime(), 4);
		Assert.Equal(3f, stats.GetTotalFinish());
		Assert.Equal(3f / 8, stats.GetSuccessRate());
		// A colour's best is its first top-ten entry: Rouge (3) gets 20 and Noir (5) gets 10.
		Assert.Equal(new[] { 0f, 0f, 20f, 0f, 10f, 0f }, Enumerable.Range(1, 6).Select(stats.GetBestTimeOfColor));
		// Rouge averages 60/2, its rate is 2/4, and Vert's 0 finishes over 3 tries give 0.
		Assert.Equal(new[] { 30f, 0.5f, 2f }, new[] { stats.GetAverageTimeOfColor(3), stats.GetSuccessRateOfColor(3), stats.GetTotalFinishOfColor(3) });
		Assert.Equal(0f, stats.GetSuccessRateOfColor(6));
	}

	[Fact]
	public void ColourOrdersPutTheBestFirstAndTheEmptyLast ()
	{
		StatsObject stats = World(WorldStats);
		// Brun 20, Vert 25 and Jaune 30 lead both the best and average orders, and the colours
		// with no time follow in index order.
		Assert.Equal(new[] { 4, 6, 2, 1, 3, 5 }, stats.GetBestTimeColorOrder());
		Assert.Equal(new[] { 4, 6, 2, 1, 3, 5 }, stats.GetAverageTimeColorOrder());
		// Runs go Vert 4, Jaune 3, Brun 2. Rates go Brun 2/2, Jaune 3/6, Vert 4/16.
		Assert.Equal(new[] { 6, 2, 4 }, stats.GetCompletedRunsColorOrder().Take(3));
		Assert.Equal(new[] { 4, 2, 6 }, stats.GetSuccesRateColorOrder().Take(3));
		// With 25 zeros, every order stays 1 to 6.
		StatsObject empty = World(string.Join("\n", Enumerable.Repeat("0", 25)));
		int[] colourOrder = { 1, 2, 3, 4, 5, 6 };
		Assert.Equal(colourOrder, empty.GetBestTimeColorOrder());
		Assert.Equal(colourOrder, empty.GetAverageTimeColorOrder());
		Assert.Equal(colourOrder, empty.GetCompletedRunsColorOrder());
		Assert.Equal(colourOrder, empty.GetSuccesRateColorOrder());
	}

	[Fact]
	public void WorldStatsMapTheServersValues ()
	{
		StatsObject stats = World(WorldStats);
		Assert.Equal(15f, stats.GetBestTime());
		// The average is 90+40+100 over 3+2+4 finishes, and the rate is 9 over 6+1+2+16 tries.
		Assert.Equal(230f / 9, stats.GetAverageTime(), 4);
		Assert.Equal(9f, stats.GetTotalFinish());
		Assert.Equal(9f / 25, stats.GetSuccessRate());
		Assert.Equal(new[] { 0f, 30f, 0f, 20f, 0f, 25f }, Enumerable.Range(1, 6).Select(stats.GetBestTimeOfColor));
		Assert.Equal(new[] { 0f, 3f, 0f, 2f, 0f, 4f }, Enumerable.Range(1, 6).Select(stats.GetTotalFinishOfColor));
		Assert.Equal(new[] { 0f, 0.5f, 0f, 1f, 0f, 0.25f }, Enumerable.Range(1, 6).Select(stats.GetSuccessRateOfColor));
	}

	[Fact]
	public void TimesAreWrittenAsMinutesSecondsAndHundredths ()
	{
		// Under a minute the string shows seconds and hundredths. From 60 s on, minutes lead.
		// 3.999 gives 99 hundredths, so the hundredths are cut off, not rounded.
		Assert.Equal("05:25", Utility.MakeNiceTimeString(5.25f));
		Assert.Equal("01:00:00", Utility.MakeNiceTimeString(60f));
		Assert.Equal("01:15:50", Utility.MakeNiceTimeString(75.5f));
		Assert.Equal("03:99", Utility.MakeNiceTimeString(3.999f));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utility.Md5Sum("abc"));
	}

	[Fact]
	public void WorldListGoesByTensAndKeepsTheHundredthTime ()
	{
		Menu();
		for (int i = 1; i <= 105; i++)
			PostScore("P" + i, "Brun", 100 + i);
		Do("press HIGH SCORES", "press World");
		Assert.Equal(200f, PlayerPrefs.GetFloat("Babel100Best"));
		string page = null;
		// Ten presses of >> move from ranks 1–10 to the last page, which holds ranks 101–105 and
		// has no >>.
		for (int i = 0; i < 10; i++)
			page = Do("press >>");
		Assert.Contains("  101  @", page);
		Assert.Contains("P105", page);
		Assert.DoesNotContain(">>", page);
	}

	[Fact]
	public void TopTenKeepsTheFastestTen ()
	{
		for (int rank = 1; rank <= 10; rank++)
		{
			PlayerPrefs.SetString(rank + "Name", "R" + rank);
			PlayerPrefs.SetString(rank + "Color", "Jaune");
			PlayerPrefs.SetFloat(rank + "Time", rank);
		}
		Menu();
		// A run of about 5.5 s lands between R5 and R6. R6 to R9 move down one rank, R10 is
		// dropped, and no eleventh rank is written.
		Do("press PLAY", "press PLAY", "wait 5.5", "finish", "type Mid", "press OK", "press BACK");
		Assert.Equal(new[] { "R5", "Mid", "R6" }, new[] { 5, 6, 7 }.Select(rank => PlayerPrefs.GetString(rank + "Name")));
		Assert.Equal("R9", PlayerPrefs.GetString("10Name"));
		Assert.False(PlayerPrefs.HasKey("11Name"));
		// A 10 s run is slower than every kept time, so it stays out of the list. Both runs still
		// add to Vert's totals: 5.5 + 10 s plus frame slack.
		Do("press PLAY", "press PLAY", "wait 10", "finish", "type Slow", "press OK");
		Assert.DoesNotContain("Slow", Enumerable.Range(1, 10).Select(rank => PlayerPrefs.GetString(rank + "Name")));
		Assert.Equal(2, PlayerPrefs.GetInt("VerttotalFinish"));
		Assert.InRange(PlayerPrefs.GetFloat("VerttotalTime"), 15.5f, 15.8f);
	}

	[Fact]
	public void JumpsOnlyFromARunOutsideThePauseCorner ()
	{
		Menu();
		Do("press PLAY", "press PLAY");
		// A click before the first landing gives no jump.
		Assert.DoesNotContain("last sound Jump", Do("click 0.5 0.5"));
		Rigidbody body = GameObject.Find("Player").GetComponent<Rigidbody>();
		Do("land");
		body.velocity = new Vector3(body.velocity.x, 40f, 0f);
		// After a landing, a click while moving up at 40 leaves the velocity unchanged.
		Do("click 0.5 0.5");
		Assert.Equal(40f, body.velocity.y);
		Do("land");
		// Clicks near the top-right corner do not jump. The click at 0.93 0.15 pauses, and a click
		// while paused does not jump either.
		Assert.DoesNotContain("last sound Jump", Do("click 0.86 0.2"));
		Do("click 0.93 0.15");
		Assert.DoesNotContain("last sound Jump", Do("click 0.5 0.9"));
		// A second corner click resumes, and then a click jumps.
		Assert.Contains("last sound Jump", Do("click 0.93 0.15", "click 0.5 0.5"));
		// A player placed at x 700 ends up between 898 and 900 within 0.02 s.
		GameObject.Find("Player").transform.position = new Vector3(700f, 2f, 0f);
		Do("wait 0.02");
		Assert.InRange(GameObject.Find("Player").transform.position.x, 898f, 900f);
	}

	[Fact]
	public void WaitingTriesArePostedOnceTheServerTakesThem ()
	{
		// Three waiting Jaune tries are posted. The key is reset and Jaune's count in the stats
		// tries is 3.
		PlayerPrefs.SetInt("JaunetryWaitingToPostOnline", 3);
		Menu();
		Do("press HIGH SCORES", "wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("JaunetryWaitingToPostOnline"));
		Assert.EndsWith("\n0\n3\n0\n0\n0\n0", Get("stats"));
		PlayerPrefs.SetInt("JaunetryWaitingToPostOnline", 2);
		string url = HSController.url;
		// When the server refuses or is stopped, the waiting count is kept.
		HSController.url = url + "refused/";
		Do("press BACK", "press HIGH SCORES", "wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("JaunetryWaitingToPostOnline"));
		HSController.url = url;
		server.Stop();
		Do("press BACK", "press HIGH SCORES", "wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("JaunetryWaitingToPostOnline"));
	}

	[Fact]
	public void SelectionKeepsTheAnimationFrameOfTheSprite ()
	{
		Menu();
		// Selecting the sprite leaves its animation at half way.
		Do("press PLAY", "click 0.4 0.32");
		Assert.Equal(0.5f, UnityEngine.Object.FindObjectOfType<Animator>().normalizedTime);
	}
}
