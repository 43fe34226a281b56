/*
 * Main menu screen. Start makes sure a "ConnectionObject" with a Connection component exists and
 * creates one ad banner per app run; OnGUI then draws the title image and a column of buttons.
 * Each button except QUIT adds the matching screen component to this object and destroys this
 * MainMenu, so one screen draws at a time; QUIT calls Application.Quit.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class MainMenu : MonoBehaviour {
	public Texture playBouton;
	private AGUITextElement play;
	private AGUITextElement options;
	private Connection connection;
	/// <summary>
	/// Static, so it outlives each MainMenu instance; Start checks it so returning to the menu does
	/// not create another banner.
	/// </summary>
	private static BannerView bannerView;

	void Start () {
		// A GameObject converts to bool, so comparing it with false is true when Find returns
		// null. In that case the object is created with a Connection component; otherwise the
		// existing object's component is reused.
		if (GameObject.Find ("ConnectionObject") == false) {
			GameObject connectionObject = new GameObject("ConnectionObject");
			connectionObject.AddComponent<Connection>();
			connection = connectionObject.GetComponent<Connection>();
		}else {
			connection = GameObject.Find ("ConnectionObject").GetComponent<Connection>();
		}

		play = new AGUITextElement(0.25f, 0.42f, 0.5f, 0.1f, 6, TextAnchor.MiddleCenter);
		options = new AGUITextElement(0.2f, 0.6f,10, TextAnchor.MiddleCenter);

		// one banner for the whole game, not a new one each time the menu opens
		if (bannerView == null) {
			bannerView = new BannerView("ca-app-pub-0000000000000000/0000000000", AdSize.SmartBanner, AdPosition.Top);
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
		}
	}

	// Update called every frame
	void Update () {
	}

	// render to screen
	void OnGUI(){
		// title
		GUI.DrawTexture(new Rect(0.3275f * Screen.width, 0.15f * Screen.height, 0.35f * Screen.width, 0.35f * Screen.width) , (Texture)Resources.Load("Textures/Noir"));
		
		// play buton
		if (GUI.Button(play.Position(), "PLAY", play.style) ) {
			gameObject.AddComponent<PlayerSelection>();
			Destroy(gameObject.GetComponent<MainMenu>());
		}

		// how-to-play button
		if (GUI.Button(new Rect (0.3f * Screen.width, 0.53f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height), "How to play", options.style) ) {
			// The secondary buttons share one width and step down the screen by 0.07 of its
			// height, from 0.53 to 0.88.
			gameObject.AddComponent<HowToPlay>();
			Destroy(gameObject.GetComponent<MainMenu>());
		}

		// high scores button
		if (GUI.Button(new Rect (0.3f * Screen.width, 0.60f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height), "HIGH SCORES", options.style) ) {
			gameObject.AddComponent<HighScore>();
			Destroy(gameObject.GetComponent<MainMenu>());
		}

		// state button
		if (GUI.Button(new Rect (0.3f * Screen.width, 0.67f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height), "STATS", options.style) ) {
			gameObject.AddComponent<Stats>();
			Destroy(gameObject.GetComponent<MainMenu>());
		}

		// sound buton
		if (GUI.Button(new Rect (0.3f * Screen.width, 0.74f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height), "Sound", options.style) ) {
			gameObject.AddComponent<Sound>();
			Destroy(gameObject.GetComponent<MainMenu>());
		}

		// credit buton
		if (GUI.Button(new Rect (0.3f * Screen.width, 0.81f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height), "CREDIT", options.style) ) {
			gameObject.AddComponent<Credit>();
			Destroy(gameObject.GetComponent<MainMenu>());
		}

		// quit buton
		if (GUI.Button(new Rect (0.3f * Screen.width, 0.88f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height), "QUIT", options.style) ) {
			Application.Quit();
		}
	}
}
