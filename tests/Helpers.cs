using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the example host's own commands, with a fresh PlayerPrefs file
// and, where asked, a fresh high-score server stand-in on a free port.
public abstract class GameTest : IDisposable
{
	protected HighScoreServer server;
	/// <summary>
	/// A new file per test, so every test starts from empty prefs.
	/// </summary>
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	private readonly CultureInfo culture = CultureInfo.CurrentCulture;

	protected GameTest ()
	{
		PlayerPrefs.path = prefsFile;
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		HSController.url = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
	}

	protected void Start (bool withServer = true)
	{
		if (withServer) server = new HighScoreServer(new Uri(HSController.url).Port);
		Time.time = 0;
		Time.timeScale = 1;
		Host.quit = false;
		// Removes any ConnectionObject left from an earlier test.
		UnityEngine.Object.Destroy(GameObject.Find("ConnectionObject"));
		Program.Start();
	}

	// the main menu, after the splash and the connection check
	protected string Menu (bool withServer = true)
	{
		Start(withServer);
		return Do("wait 6");
	}

	protected static string Do (params string[] commands)
	{
		string screen = null;
		foreach (string command in commands)
			screen = Program.Do(command);
		return screen;
	}

	protected static string Get (string path)
	{
		return new HttpClient().GetStringAsync(HSController.url + path).Result;
	}

	protected static void PostScore (string name, string color, float time)
	{
		Get("addscore?name=" + name + "&color=" + color + "&time=" + time + "&hash=" + Utility.Md5Sum(name + color + time + HighScoreServer.SecretKey));
	}

	public void Dispose ()
	{
		server?.Stop();
		// Some tests switch to fr-FR; the culture is restored for the next test.
		CultureInfo.CurrentCulture = culture;
		File.Delete(prefsFile);
	}
}
