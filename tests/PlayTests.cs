/*
 * xUnit tests that play the game through GameTest's host commands (wait, press, click, land, hit,
 * finish, type). They check the returned screen text, PlayerPrefs and the server's replies. Most
 * begin at the main menu through Menu, which also starts a server on the chosen port; a few start
 * without one to test the offline paths. Screens are matched by substrings, so a changed caption
 * or layout in the game breaks these tests.
 */
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// Plays each part of the game through the example host's commands.
public class PlayTests : GameTest
{
	[Fact]
	public void StartShowsTheLogoThenChecksTheConnectionThenTheMenu ()
	{
		Start();
		// The waits add up: the logo is absent at 0.2 s and shown by 0.7 s, the connection text
		// appears by 3.7 s and the menu by 6.2 s.
		Assert.DoesNotContain("FENVONOR", Do("wait 0.2"));
		Assert.Contains("FENVONOR", Do("wait 0.5"));
		Assert.Contains("internet", Do("wait 3"));
		Assert.Contains("HIGH SCORES", Do("wait 2.5"));
	}

	[Fact]
	public void StartWithoutServerSaysNoConnectionAndStays ()
	{
		Start(false);
		Do("wait 6");
		string screen = Do("wait 5");
		Assert.Contains("no connection", screen);
		Assert.Contains("version of Babel", screen);
		Assert.DoesNotContain("PLAY", screen);
	}

	[Fact]
	public void MainMenuOpensEachScreenAndBackReturns ()
	{
		Menu();
		// The equality at the end checks that going through the screens requests no further
		// banner.
		int banners = BannerView.requested;
		Assert.True(banners > 0);
		foreach (var (button, screen) in new[] { ("How to play", "how to play"), ("HIGH SCORES", "High Scores"), ("STATS", "Stats"), ("Sound", "SOUND"), ("CREDIT", "Credit"), ("PLAY", "Choose your color:") })
		{
			// Each title is expected on its own line, indented two spaces and followed by " @" and
			// its drawn position.
			Assert.Contains("\n  " + screen + "  @", Do("press " + button));
			Assert.Contains("QUIT", Do("press BACK"));
		}
		Assert.Equal(banners, BannerView.requested);
		Assert.Contains("the game quits", Do("press QUIT"));
		Assert.True(Host.quit);
	}

	[Fact]
	public void HowToPlayAndCreditShowTheirTexts ()
	{
		Menu();
		Assert.Contains("touch the screen", Do("press How to play"));
		Do("press BACK");
		Assert.Contains("Alex Martin", Do("press CREDIT"));
	}

	[Fact]
	public void SoundBarsSetAndKeepTheVolumes ()
	{
		Menu();
		Do("press Sound", "click 0.5 0.4", "click 0.01 0.7");
		// The expected value treats the bar as running from 0.13 to 0.87 of the width. A click at
		// 0.5 gives 0.37 / 0.74 = 0.5, while 0.01 and 0.89 lie outside the bar and give 0 and 1.
		Assert.Equal((0.5f - 0.13f) / 0.74f, PlayerPrefs.GetFloat("SoundMusic"), 4);
		Assert.Equal(0f, PlayerPrefs.GetFloat("SoundFX"));
		Do("click 0.89 0.7");
		// Setting the path rereads the file, so the checks below prove the volumes reached disk.
		PlayerPrefs.path = prefsFile;
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundFX"));
		Assert.Equal((0.5f - 0.13f) / 0.74f, PlayerPrefs.GetFloat("SoundMusic"), 4);
	}

	[Fact]
	public void PlayerSelectionSavesTheColourAndPlayLoadsTheGame ()
	{
		Menu();
		Assert.Contains("animation Vert_Selection", Do("press PLAY"));
		Assert.Contains("animation Noir_Selection", Do("click 0.14 0.32"));
		Assert.Equal("Noir", PlayerPrefs.GetString("playerCouleur"));
		Assert.Contains("level Game", Do("press PLAY"));
		Assert.Contains("animation Noir_Tombe", Do("wait 0.1"));
	}

	[Fact]
	public void GameRunLandsRunsJumpsBouncesAndWraps ()
	{
		Menu();
		Do("press PLAY", "press PLAY");
		// Pressing PLAY on the selection screen counts a try for the default colour Vert and
		// queues it for posting.
		Assert.Equal(1, PlayerPrefs.GetInt("VerttotalTry"));
		Assert.Equal(1, PlayerPrefs.GetInt("VerttryWaitingToPostOnline"));
		Assert.Matches("animation Vert_Course\nplayer \\(.*, 2, 0\\), last sound Landing", Do("land"));
		Assert.Matches("animation Vert_Saut_.*\nplayer .*, last sound Jump", Do("click 0.5 0.5"));
		Assert.Contains("Vert_Course", Do("land"));
		Assert.Matches("animation Vert_Saut_Normal\nplayer \\(.*, 8, 0\\), last sound FrontCollision", Do("hit"));
		Do("land", "wait 2");
		var copies = Host.objects.Where(o => o.name == "World(Clone)").ToList();
		Assert.Equal(new[] { 600f, 400f, 200f }, copies.Select(o => o.transform.position.x));
		// The copies must carry no live World component and no EndGame below them.
		Assert.All(copies, o => Assert.False(o.GetComponent<World>() || o.GetComponentInChildren<EndGame>()));
		Assert.InRange(copies[2].transform.position.z, 0f, 45f);
		Do("wait 2");
		Assert.InRange(GameObject.Find("Player").transform.position.x, 820f, 900f);
	}

	[Fact]
	public void PauseMenuStopsTimeAndMusicRestartsAndQuits ()
	{
		Menu();
		Do("press PLAY", "press PLAY", "land");
		// The click at (0.93, 0.15) toggles pause throughout this test.
		string paused = Do("click 0.93 0.15");
		Assert.Contains("music stopped", paused);
		Assert.Equal(0, Time.timeScale);
		Vector3 position = GameObject.Find("Player").transform.position;
		Do("wait 1", "click 0.5 0.8");
		// With timeScale 0 the host advances no time and moves no bodies, so the player must stay
		// where it was.
		Assert.Equal(position, GameObject.Find("Player").transform.position);
		Assert.Contains("Music", paused = Do("press SOUND", "click 0.2 0.4"));
		Assert.Contains("music stopped at volume 0.0945", paused);
		Assert.Contains("music playing", Do("press BACK", "click 0.93 0.15"));
		Assert.Equal(1, Time.timeScale);
		Do("click 0.93 0.15", "press RESTART");
		Assert.Equal(2, PlayerPrefs.GetInt("VerttotalTry"));
		string menu = Do("click 0.93 0.15", "press QUIT");
		Assert.Contains("level Menu", menu);
		Assert.Contains("HIGH SCORES", menu);
	}

	[Fact]
	public void EndOfRunKeepsTheTimeLocallyAndOnline ()
	{
		Menu();
		// fr-FR writes decimals with a comma; the server's list must still show the time as "2."
		// with a dot.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		Do("press PLAY", "press PLAY", "land", "wait 2", "finish");
		Assert.Equal(1, PlayerPrefs.GetInt("VerttotalFinish"));
		Assert.InRange(PlayerPrefs.GetFloat("VerttotalTime"), 2f, 2.2f);
		// Pressing OK with no name typed is expected to stay on the name screen.
		Assert.DoesNotContain("High Scores", Do("press OK"));
		Assert.Contains("High Scores", Do("type Ana", "press OK"));
		Assert.Equal("Ana", PlayerPrefs.GetString("1Name"));
		Assert.StartsWith("Ana\tVert\t2.", Get("highscores"));
		Assert.Contains("Ana", Do("press World"));
		Assert.Contains("QUIT", Do("press BACK"));
	}

	[Fact]
	public void HighScoresShowLocalAndWorldListsByPages ()
	{
		Menu();
		for (int i = 1; i <= 12; i++)
			PostScore("P" + i, "Rouge", 20 + i);
		Assert.Contains("no completed game", Do("press HIGH SCORES"));
		string world = Do("press World");
		Assert.Contains("P10", world);
		Assert.DoesNotContain("P11", world);
		Assert.Contains("P12", Do("press >>"));
		// The space after "P1" keeps it from matching P10, P11 or P12.
		Assert.Contains("P1 ", Do("press <<"));
		Do("press BACK");
		server.Stop();
		server = null;
		// With no server, the world list must report no connection even with a cached score list.
		PlayerPrefs.SetString("LoadMenu", "MainMenu");
		PlayerPrefs.SetString("rawDataScore", "P1\tRouge\t21\n\n");
		Start(false);
		Assert.Contains("No Connection Found", Do("wait 1", "press HIGH SCORES", "press World"));
	}

	[Fact]
	public void StatsShowLocalAndWorldTotalsByColour ()
	{
		Menu();
		PostScore("Ana", "Jaune", 30);
		PostScore("Bo", "Noir", 20.5f);
		PlayerPrefs.SetInt("RougetotalFinish", 2);
		PlayerPrefs.SetFloat("RougetotalTime", 60);
		PlayerPrefs.SetInt("RougetotalTry", 4);
		string local = Do("press STATS");
		// Red's 60 s over 2 finished runs gives an average of 30, shown as 30:00. Two finishes out
		// of 4 tries gives 50.0%.
		Assert.Contains("Average time: 30:00", local);
		Assert.Contains("Success Rate: 50.0%", local);
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		string world = Do("press World");
		Assert.Contains("Completed runs: 2", world);
		// The best time of 20.5 shows as 20:50, and the average (30 + 20.5) / 2 = 25.25 shows as
		// 25:25, here under fr-FR.
		Assert.Contains("Best time: 20:50", world);
		Assert.Contains("Average time: 25:25", world);
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string list = Do("press Best time: 20:50");
		// Noir's 20.5 must be listed ahead of Jaune's 30.
		Assert.True(list.IndexOf("[Noir]") < list.IndexOf("[Jaune]"));
		Assert.DoesNotContain("[blacksquare]", list);
		Assert.Contains("[blacksquare]  @ 0.92 0.30", list = Do("press Average time: 25:25"));
		// A click at 0.85 down the screen moves the black square from 0.30 to 0.34.
		Assert.Contains("[blacksquare]  @ 0.92 0.34", Do("click 0.92 0.85"));
	}
}
