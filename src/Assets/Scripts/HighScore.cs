/*
 * Draws the high-score screen with Unity's immediate-mode GUI and offers two tabs. The Local tab
 * shows a top ten read from PlayerPrefs keys such as "1Name", "1Color" and "1Time". The World tab
 * shows a paged list parsed from the PlayerPrefs string "rawDataScore" the first time that tab is
 * shown, and isDataParse stops any re-parse while this component lives. BACK either reloads the
 * "Menu" scene with a "LoadMenu" flag that Splash reads, or swaps this component for MainMenu on
 * the same object.
 */
using UnityEngine;
using System.Globalization;

public class HighScore : MonoBehaviour {
	private AGUITextElement title;
	private AGUITextElement subtitle;
	private AGUITextElement ranking;
	private AGUITextElement name;
	private AGUITextElement time;
	private AGUITextElement backbutton;
	private AGUITextElement noconnection;

	// world highscore display
	private int worldHighScorePage;

	/// <summary>
	/// Exactly one of these flags is true at a time, and it keeps its tab's list drawn on passes
	/// where the tab button is not clicked.
	/// </summary>
	private bool localHighscoreScreen;
	private bool worldHighscoreScreen;
	private string worldHighscorRaw;
	/// <summary>
	/// Parallel arrays: index i of each holds the name, colour and score text for world rank i + 1.
	/// </summary>
	private string[] worldHighscorePlayerName;
	private string[] worldHighscorePlayerColor;
	private string[] worldHighscorePlayerScore;
	private bool isDataParse;
	private bool isInternet;

	void Start () {
		worldHighScorePage = 0;
		title = new AGUITextElement (0.5f, 0.08f, 10, TextAnchor.UpperCenter);
		subtitle = new AGUITextElement (0.00f, 0.0f, 10, TextAnchor.LowerCenter);
		ranking = new AGUITextElement (0.00f, 0.0f, 18, TextAnchor.MiddleCenter);
		name = new AGUITextElement (0.00f, 0.0f, 18, TextAnchor.MiddleLeft);
		time = new AGUITextElement (0.00f, 0.0f, 18, TextAnchor.MiddleRight);
		backbutton = new AGUITextElement (0.05f, 0.9f, 0.4f, 0.1f, 8, TextAnchor.MiddleCenter);
		noconnection = new AGUITextElement (0.5f, 0.35f, 16, TextAnchor.MiddleCenter);

		localHighscoreScreen = true;
		worldHighscoreScreen = false;
		isDataParse = false;

		// Requires an object named "ConnectionObject" that carries both Connection and
		// HSController; the connection state is sampled only here, not per frame.
		isInternet = GameObject.Find("ConnectionObject").GetComponent<Connection>().IsInternet();

		// update highscore
		GameObject.Find("ConnectionObject").GetComponent<HSController>().UpdateHighScore();
	}

	// Update is called once per frame
	void Update () {
	}

	// render to screen
	void OnGUI(){
		DisplayHighscore ();
	}

	private void DisplayHighscore(){
		GUI.Label(title.Position (), "High Scores", title.style);

		// display mode selector
		if (GUI.Button(new Rect(0.08f * Screen.width, 0.12f * Screen.height, 0.38f * Screen.width, 0.1f * Screen.height), "Local", subtitle.style) || localHighscoreScreen) {
			// pressed
			if (!localHighscoreScreen) {
				// GUI.Button is evaluated before the ||, so the tab button is drawn on every pass.
				// Clicking Local while World is active flips both flags here, so the World block
				// below then sees false and is skipped.
				localHighscoreScreen = true;
				worldHighscoreScreen = false;
			}

			DisplayLocalHighscore ();

			// arrow
			GUI.Label(new Rect(0.265f * Screen.width, 0.24f * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), "((((_", subtitle.style);
		}

		if (GUI.Button(new Rect(0.54f * Screen.width, 0.12f * Screen.height, 0.38f * Screen.width, 0.1f * Screen.height), "World", subtitle.style) || worldHighscoreScreen) {

			// parse data if not parse yet
			if (!isDataParse) {
				ParseWorldHighScoreRaw ();
			}

			// pressed
			if (!worldHighscoreScreen) {
				localHighscoreScreen = false;
				worldHighscoreScreen = true;
			}

			DisplayWorldHighscore ();

			// arrow
			GUI.Label(new Rect(0.725f * Screen.width, 0.24f * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), "((((_", subtitle.style);
		}

		if (GUI.Button(backbutton.Position(), "BACK", backbutton.style) ) {
			// From the Game scene, this sets the flag that Splash.Start checks to open MainMenu
			// directly once the Menu scene loads; in other scenes the screen is swapped in place.
			if(Application.loadedLevelName == "Game"){
				PlayerPrefs.SetString("LoadMenu", "MainMenu");
				Application.LoadLevel("Menu");
			}else{
				gameObject.AddComponent<MainMenu>();
				Destroy(gameObject.GetComponent<HighScore>());
			}
		}
	}

	void DisplayLocalHighscore(){
		// print if no data available
		if( !PlayerPrefs.HasKey ("1Name") && !PlayerPrefs.HasKey ("1Color") && !PlayerPrefs.HasKey ("1Time") ){
			GUI.Label(noconnection.Position(), "no completed game", noconnection.style);
			return;
		}

		float positionrow = 0.28f;
		float rowhight = 0.06f;

		// highscore
		for (int rank = 1; rank <= 10; rank++) {
			// skip if no information available
			if(	!PlayerPrefs.HasKey (rank + "Name") || 
				!PlayerPrefs.HasKey (rank + "Color") || 
				!PlayerPrefs.HasKey (rank + "Time")	) {
				// A skipped rank does not advance positionrow, so later ranks move up a row but
				// keep their own rank number.
				continue;
			}

			// order
			GUI.Label(new Rect(0.05f * Screen.width, positionrow * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), rank.ToString(), ranking.style);

			// face
			GUI.DrawTexture(new Rect(0.1f * Screen.width, (positionrow - 0.0275f) * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), GetFaceTexture(PlayerPrefs.GetString (rank + "Color")));

			// name
			GUI.Label(new Rect(0.2f * Screen.width, positionrow * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), PlayerPrefs.GetString (rank + "Name"), name.style);

			// time
			GUI.Label(new Rect(0.98f * Screen.width, positionrow * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), Utility.MakeNiceTimeString(PlayerPrefs.GetFloat (rank + "Time")), time.style);

			// update position
			positionrow += rowhight;
		}
	}

	void DisplayWorldHighscore(){
		// print if no connection
		if( !isInternet ){
			GUI.Label(noconnection.Position(), "No Connection Found", noconnection.style);
			return;
		}

		float positionrow = 0.28f;
		float rowhight = 0.06f;

		// display pages mode
		// next
		if (worldHighscorePlayerName.Length > (worldHighScorePage + 1) * 10) {
			if (GUI.Button (new Rect (0.8f * Screen.width, 0.83f * Screen.height, 0.1f * Screen.width, 0.1f * Screen.height), ">>", ranking.style)) {
				worldHighScorePage++;
			}
		}

		// prev
		if (worldHighScorePage > 0) {
			if (GUI.Button (new Rect (0.1f * Screen.width, 0.83f * Screen.height, 0.1f * Screen.width, 0.1f * Screen.height), "<<", ranking.style)) {
				worldHighScorePage--;
			}
		}

		// highscore
		for (int rank = worldHighScorePage * 10; rank < (worldHighScorePage + 1)*10; rank++) {
			// Stops on the last partial page: with 25 entries, page 2 draws indices 20 to 24,
			// labelled 21 to 25. An empty array returns at once.
			if(rank >= worldHighscorePlayerColor.Length){
				return;
			}

			// order
			GUI.Label(new Rect(0.05f * Screen.width, positionrow * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), (rank + 1).ToString(), ranking.style);

			// face
			GUI.DrawTexture(new Rect(0.1f * Screen.width, (positionrow - 0.0275f) * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), GetFaceTexture(worldHighscorePlayerColor[rank]));

			// name
			GUI.Label(new Rect(0.2f * Screen.width, positionrow * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), worldHighscorePlayerName[rank], name.style);

			// time
			GUI.Label(new Rect(0.98f * Screen.width, positionrow * Screen.height, 0.0f * Screen.width, 0.0f * Screen.height), Utility.MakeNiceTimeString(float.Parse(worldHighscorePlayerScore[rank], CultureInfo.InvariantCulture)), time.style);

			// update position
			positionrow += rowhight;
		}
	}

	/// <summary>
	/// Maps the six known colour names to the texture of the same name under Textures; any other
	/// value falls back to Textures/36ICON.
	/// </summary>
	private Texture GetFaceTexture(string color){
		switch(color){
		case "Blanc":
			return (Texture)Resources.Load("Textures/Blanc");
		case "Jaune":
			return (Texture)Resources.Load("Textures/Jaune");
		case "Brun":
			return (Texture)Resources.Load("Textures/Brun");
		case "Rouge":
			return (Texture)Resources.Load("Textures/Rouge");
		case "Noir":
			return (Texture)Resources.Load("Textures/Noir");
		case "Vert":
			return (Texture)Resources.Load("Textures/Vert");
		default:
			return (Texture)Resources.Load("Textures/36ICON");
		}
	}

	/// <summary>
	/// Splits on both newline and tab, so the text is read as a flat run of name, colour and score
	/// triples. For example, "A\tVert\t12.5\nB\tNoir\t20" gives six tokens and two entries.
	/// </summary>
	void ParseWorldHighScoreRaw(){
		// remove \n & \t use as seprator to read name color time
		string[] data = PlayerPrefs.GetString ("rawDataScore").Split (new char[] {'\n', '\t'});

		// create buffer
		this.worldHighscorePlayerName = new string[data.Length / 3];
		this.worldHighscorePlayerColor = new string[data.Length / 3];
		this.worldHighscorePlayerScore = new string[data.Length / 3];

		// parse
		int j = 0;
		// Only whole triples are kept. A trailing newline adds one empty token (7 / 3 = 2 entries,
		// and the loop stops after i = 3). An empty string gives zero-length arrays and no
		// iterations.
		for (int i = 0; i < data.Length - 2; i += 3) {
			worldHighscorePlayerName [j] = data [i];
			worldHighscorePlayerColor [j] = data [i + 1];
			worldHighscorePlayerScore [j] = data [i + 2];
			j++;
		}

		// save in fastest
		if (worldHighscorePlayerScore.Length >= 100) {
			// With at least 100 entries, the 100th score (index 99) is stored under
			// "Babel100Best". The invariant culture reads a '.' decimal point the same on every
			// device locale.
			PlayerPrefs.SetFloat ("Babel100Best", float.Parse (worldHighscorePlayerScore [99], CultureInfo.InvariantCulture));
		}

		// all done
		isDataParse = true;
	}


}
