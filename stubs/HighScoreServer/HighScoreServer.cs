// Stand-in for Babel's high-score server: not the real one, a small HTTP server on localhost
// that keeps in memory the scores and tries it is sent, and answers the routes the game asks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public class HighScoreServer
{
	public const string SecretKey = "BabelTourDeBabel";
	private static readonly string[] colors = { "Blanc", "Jaune", "Rouge", "Brun", "Noir", "Vert" };
	private readonly HttpListener listener = new HttpListener();
	private readonly List<(string name, string color, float time)> scores = new List<(string, string, float)>();
	private readonly Dictionary<string, int> tries = new Dictionary<string, int>();

	public HighScoreServer (int port)
	{
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		listener.BeginGetContext(OnRequest, null);
	}

	public void Stop () { listener.Close(); }

	public static void Main (string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		new HighScoreServer(port);
		Console.WriteLine("high-score server stand-in on http://localhost:" + port + "/");
		System.Threading.Thread.Sleep(-1);
	}

	private void OnRequest (IAsyncResult result)
	{
		HttpListenerContext context;
		try
		{
			context = listener.EndGetContext(result);
			listener.BeginGetContext(OnRequest, null);
		}
		catch (Exception) { return; }
		var q = context.Request.QueryString;
		int status = 200;
		string answer;
		lock (scores)
			switch (context.Request.Url.AbsolutePath)
			{
				case "/": answer = "ok"; break;
				case "/addscore" when Signed(q["hash"], q["name"], q["color"], q["time"]):
					scores.Add((q["name"], q["color"], float.Parse(q["time"], CultureInfo.InvariantCulture)));
					answer = "added";
					break;
				case "/addtry" when Signed(q["hash"], q["color"], q["count"]):
					tries[q["color"]] = tries.GetValueOrDefault(q["color"]) + int.Parse(q["count"]);
					answer = "added";
					break;
				case "/addscore":
				case "/addtry": status = 403; answer = "wrong hash"; break;
				case "/highscores": answer = string.Concat(Sorted().Select(s => s.name + "\t" + s.color + "\t" + Text(s.time) + "\n")); break;
				case "/stats": answer = Stats(); break;
				default: status = 404; answer = "not found"; break;
			}
		byte[] body = Encoding.UTF8.GetBytes(answer);
		context.Response.StatusCode = status;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	private static bool Signed (string hash, params string[] values)
	{
		string expected = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(values) + SecretKey)));
		return string.Equals(hash, expected, StringComparison.OrdinalIgnoreCase);
	}

	private IEnumerable<(string name, string color, float time)> Sorted () { return scores.OrderBy(s => s.time); }

	private static string Text (float f) { return f.ToString(CultureInfo.InvariantCulture); }

	// 25 lines: overall best; best, total time, finished runs and tries of each colour
	private string Stats ()
	{
		var lines = new List<string> { Text(Sorted().Select(s => s.time).FirstOrDefault()) };
		lines.AddRange(colors.Select(c => Text(Sorted().Where(s => s.color == c).Select(s => s.time).FirstOrDefault())));
		lines.AddRange(colors.Select(c => Text(scores.Where(s => s.color == c).Sum(s => s.time))));
		lines.AddRange(colors.Select(c => scores.Count(s => s.color == c).ToString()));
		lines.AddRange(colors.Select(c => tries.GetValueOrDefault(c).ToString()));
		return string.Join("\n", lines);
	}
}
