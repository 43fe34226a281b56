// The example host: plays Unity's part for Babel. It builds the "Menu" and "Game" scenes and the
// "Bonhomme" prefab in code, runs the frames and takes typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

public static class Program
{
	public const string Help = "commands: wait SECONDS, click X Y, press TEXT, type TEXT, land, hit, finish, prefs KEY";

	public static void Main (string[] args)
	{
		// An address given on the command line replaces HSController.url before any scene exists,
		// so Connection checks that address instead.
		if (args.Length > 0) HSController.url = args[0];
		Start();
		Console.WriteLine(Help + "\n" + Describe());
		string line;
		// The loop stops once the game asks to quit or standard input ends, since ReadLine then
		// returns null.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			// A failing command prints only its innermost error message, and the loop goes on
			// reading commands.
			try { Console.WriteLine(Do(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.GetBaseException().Message); }
		}
	}

	// builds the scenes and the prefab as Unity would load them, then loads "Menu"
	public static void Start ()
	{
		Host.scenes["Menu"] = () => new GameObject("Menu").AddComponent<Splash>();
		Host.scenes["Game"] = BuildGame;
		GameObject bonhomme = new GameObject("Bonhomme");
		bonhomme.AddComponent<Animator>();
		bonhomme.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Bonhomme_12" };
		// The Bonhomme prefab gets an Animator and a sprite named Bonhomme_12 before it is
		// registered.
		Host.RegisterPrefab(bonhomme);
		Host.LoadLevel("Menu");
		// One frame runs before the first description, so the menu has already drawn what Describe
		// lists.
		Host.Frame();
	}

	private static void BuildGame ()
	{
		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(880f, 2f, 0f);
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		player.AddComponent<PlayerBehaviour>();
		new GameObject("SpriteGO").AddComponent<Animator>();
		GameObject camera = new GameObject("Camera");
		// The camera stands 8 above and 40 behind the player (880,10,-40 minus 880,2,0), and
		// BabelCamera keeps that offset.
		camera.transform.position = new Vector3(880f, 10f, -40f);
		camera.AddComponent<InGameSound>();
		camera.AddComponent<BabelCamera>();
		camera.AddComponent<PauseMenu>();
		GameObject world = new GameObject("World");
		world.transform.position = new Vector3(800f, 0f, 0f);
		world.AddComponent<World>();
		GameObject top = new GameObject("Top");
		// Top is a child of World and sits 300 above it; the EndGame on Top is what the finish
		// command triggers.
		top.transform.parent = world.transform;
		top.transform.position = new Vector3(800f, 300f, 0f);
		top.AddComponent<EndGame>();
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	private static float Number (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// runs one command and tells what the last frame shows
	public static string Do (string command)
	{
		// Splitting into at most two parts keeps the spaces in the argument, so "type Ana Lu"
		// types "Ana Lu".
		string[] words = command.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : string.Empty;
		GameObject player = GameObject.Find("Player");
		switch (words[0])
		{
			case "wait":
				// Frames run until the simulated time, counted in Host.step increments, reaches
				// the given seconds.
				for (float t = 0; t < Number(arg); t += Host.step) Host.Frame();
				return Describe();
			case "click":
				string[] xy = arg.Split(' ');
				// Click coordinates are fractions of the screen, so "click 0.5 0.5" clicks its
				// middle.
				Host.Click(Number(xy[0]) * Screen.width, Number(xy[1]) * Screen.height);
				break;
			case "press":
				// An unknown button returns at once, without running a frame.
				if (!Host.Press(arg)) return "no button " + arg;
				break;
			case "type":
				Host.Type(arg);
				break;
			case "land":
				// Landing puts the player back at height 2 and zeroes its vertical speed, then
				// sends a collision whose contact normal points up.
				Rigidbody body = player.GetComponent<Rigidbody>();
				player.transform.position = new Vector3(player.transform.position.x, 2f, 0f);
				body.velocity = new Vector3(body.velocity.x, 0f, 0f);
				Host.SendToAll(player, "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = new Vector3(0f, 1f, 0f) } }, relativeVelocity = new Vector3(0f, 10f, 0f) });
				break;
			case "hit":
				// A hit sends a contact normal along x with a relative speed of 50, which acts as
				// a head-on collision.
				Host.SendToAll(player, "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = new Vector3(1f, 0f, 0f) } }, relativeVelocity = new Vector3(50f, 0f, 0f) });
				break;
			case "finish":
				// EndGame ignores the trigger unless the collider's object is named Player, and it
				// ignores any trigger after the first.
				Host.SendToAll(UnityEngine.Object.FindObjectOfType<EndGame>().gameObject, "OnTriggerEnter", player.GetComponent<Collider>());
				break;
			case "prefs":
				// The value is read as a string, then as a float, then as an int, so a float key
				// holding 0 shows the int read, which is also 0.
				string value = PlayerPrefs.GetString(arg) != string.Empty ? PlayerPrefs.GetString(arg) : PlayerPrefs.GetFloat(arg) != 0f ? PlayerPrefs.GetFloat(arg).ToString() : PlayerPrefs.GetInt(arg).ToString();
				// HasKey alone decides whether "(none)" is shown.
				return arg + " = " + (PlayerPrefs.HasKey(arg) ? value : "(none)");
			default:
				return Help;
		}
		// Every command that reaches this point runs one frame, so the description shows its
		// effect.
		Host.Frame();
		return Describe();
	}

	public static string Describe ()
	{
		string text = "level " + Application.loadedLevelName + (BannerView.requested > 0 ? ", banner requested" : string.Empty);
		// Only drawn items with text are listed, each at its position as a fraction of the screen.
		foreach (var (caption, r) in Host.drawn.Where(d => d.text != string.Empty))
			text += $"\n  {caption}  @ {r.x / Screen.width:0.00} {r.y / Screen.height:0.00}";
		Animator animator = UnityEngine.Object.FindObjectOfType<Animator>();
		if (animator) text += "\nanimation " + animator.state;
		GameObject player = GameObject.Find("Player");
		if (player)
		{
			AudioSource music = GameObject.Find("Camera").GetComponent<AudioSource>();
			// When the camera has no AudioSource, the volume prints as empty.
			text += "\nplayer " + player.transform.position + ", last sound " + AudioSource.lastPlayed + ", music " + (music && music.isPlaying ? "playing" : "stopped") + " at volume " + music?.volume;
			// World clones are listed by their positions.
			text += "\nworld copies " + string.Join(" ", Host.objects.Where(o => o.name == "World(Clone)").Select(o => o.transform.position));
		}
		if (Host.quit) text += "\nthe game quits";
		return text;
	}
}
