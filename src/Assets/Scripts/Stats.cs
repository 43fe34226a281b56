/*
 * Draws a stats screen with Local and World tabs. Each tab shows four stat rows, and clicking a
 * row expands it into six per-colour values. Start builds the text styles, checks connectivity,
 * calls HSController.UpdateStats and fills the StatsObject with local data. Raw world data enters
 * through FeedWorldDataToStatsObject. Layout uses fractions of screen height: an expanded row adds
 * 0.25 and pushes every later row down. When the list grows past the visible area, a hand-made
 * scrollbar and list drag shift all rows up by scrollbarOffset. BACK replaces this component with
 * MainMenu on the same GameObject.
 */
using UnityEngine;

public class Stats : MonoBehaviour {

	private bool localStatsScreen;
	private bool worldStatsScreen;

	private bool displayColorBestTime;
	private bool displayColorAverageTime;
	private bool displayColorCompletedRuns;
	private bool displayColorSuccessRate;

	/// <summary>
	/// Each of these is 0.25 while its row is expanded and 0 otherwise; later rows add them to
	/// their y position.
	/// </summary>
	private float bestTimeOffset;
	private float averageTimeOffset;
	private float completedRunsOffset;
	private float succesRateOffset;
	/// <summary>
	/// scrollbarOffset is how far the content is shifted up. scrollbarPosition is the thumb's top,
	/// kept between 0 and 0.6 − scrollbarLenght. scrollbarAreaLenght is the total content height.
	/// All three are fractions of screen height.
	/// </summary>
	private float scrollbarOffset;
	private float scrollbarPosition;
	private float scrollbarLenght;
	private float scrollbarAreaLenght;
	/// <summary>
	/// Mouse y as a fraction of screen height, measured from the bottom; drag deltas are taken
	/// against the last stored value.
	/// </summary>
	private float mousePosition;
	private float lastMousePosition;
	
	private AGUITextElement title;
	private AGUITextElement subtitle;
	private AGUITextElement stat;
	private AGUITextElement colorstat;
	private AGUITextElement smallbutton;
	private AGUITextElement backbutton;
	private AGUITextElement noconnection;
	
	private StatsObject lesStats;


	private bool isInternet;

	void Start () 
	{
		title = new AGUITextElement (0.5f, 0.08f, 10, TextAnchor.UpperCenter);
		subtitle = new AGUITextElement(0f, 0f, 10, TextAnchor.LowerCenter);
		stat = new AGUITextElement(0.5f, 0.3f, 20, TextAnchor.UpperLeft);
		colorstat = new AGUITextElement(0f, 0f, 24, TextAnchor.UpperRight);
		smallbutton = new AGUITextElement(0.5f, 0.3f, 20, TextAnchor.UpperCenter);
		backbutton = new AGUITextElement (0.05f, 0.9f, 0.4f, 0.1f, 8, TextAnchor.MiddleCenter);
		noconnection = new AGUITextElement (0.5f, 0.35f, 16, TextAnchor.MiddleCenter);
		

		// Read once here, so the World tab's "No Connection Found" state does not change while
		// this screen is open.
		isInternet = GameObject.Find ("ConnectionObject").GetComponent<Connection>().IsInternet ();

		GameObject.Find ("ConnectionObject").GetComponent<HSController>().UpdateStats ();

		displayColorBestTime = false;
		displayColorAverageTime = false;
		displayColorCompletedRuns = false;

		bestTimeOffset = 0f;
		averageTimeOffset = 0f;
		completedRunsOffset = 0f;
		succesRateOffset = 0f;
		scrollbarOffset = 0f;
		scrollbarPosition = 0f;
		scrollbarLenght = 0f;
		scrollbarAreaLenght = 0f;
		mousePosition = 0f;
		lastMousePosition = 0f;

		localStatsScreen = true;
		worldStatsScreen = false;
		lesStats = new StatsObject ();

		lesStats.FillWithLocalStats ();

	}
	
	void Update () 
	{
	}
	
	void OnGUI() 
	{
		GUI.Label  (title.Position(), "Stats", title.style);



		// GUI.Button is evaluated before the flag, so the button is still drawn while its tab is
		// active; swapping the operands would hide it.
		if (GUI.Button (new Rect (0.08f * Screen.width, 0.12f * Screen.height, 0.38f * Screen.width, 0.1f * Screen.height), "Local", subtitle.style) || localStatsScreen)
		{
			// Fill with local stats
			if (!localStatsScreen)
			{
				// Stats are refilled only when switching tabs, not on every frame.
				lesStats.FillWithLocalStats ();
				localStatsScreen = true;
				worldStatsScreen = false;
			}
			GUI.Label  (new Rect (0.265f * Screen.width, 0.24f * Screen.height, 0f * Screen.width, 0f * Screen.height), "((((_", subtitle.style);
		}

		if (GUI.Button (new Rect (0.54f * Screen.width, 0.12f * Screen.height, 0.38f * Screen.width, 0.1f * Screen.height), "World", subtitle.style) || worldStatsScreen)
		{
			// Fill with world stats
			if (!worldStatsScreen)
			{
				lesStats.FillWithWorldStats();
				worldStatsScreen = true;
				localStatsScreen = false;
			}
			GUI.Label  (new Rect (0.725f * Screen.width, 0.24f * Screen.height, 0f * Screen.width, 0f * Screen.height), "((((_", subtitle.style);
		}


		if (worldStatsScreen && !isInternet)
		{
			GUI.Label (noconnection.Position(), "No Connection Found", noconnection.style);
		}
		else
		{
			DisplayStatsGroup ();
		}

		// buttons -----
		if(GUI.Button(backbutton.Position(), "BACK", backbutton.style))
		{
			// Destroy takes effect at the end of the frame, so the rest of this OnGUI pass still
			// completes.
			gameObject.AddComponent<MainMenu>();
			Object.Destroy (gameObject.GetComponent<Stats>());
		}
	}


	/// <summary>
	/// Rows sit 0.05 apart inside a group that starts at 0.3 of the height and is 0.6 tall. A row's
	/// y is its base minus scrollbarOffset plus the offsets of expanded rows above it. Colour lists
	/// start 0.04 below their row.
	/// </summary>
	private void DisplayStatsGroup ()
	{
		// Global group begin
		GUI.BeginGroup (new Rect (0, 0.3f * Screen.height, Screen.width, 0.6f * Screen.height));

		// All Group begin

		if (GUI.Button (new Rect (0, (0 - scrollbarOffset) * Screen.height, 0.88f * Screen.width, 0.05f * Screen.height), "    Best time: " + Utility.MakeNiceTimeString (lesStats.GetBestTime()), stat.style))
		{
			if (!displayColorBestTime)
			{
				displayColorBestTime = true;
				// Six colour lines at 0.04 each take 0.24, so 0.25 leaves a small gap before the
				// next row.
				bestTimeOffset = 0.25f;
			}
			else
			{
				displayColorBestTime = false;
				bestTimeOffset = 0f;
			}
		}
		if (displayColorBestTime)
		{

			DisplayColorStats("BestTime", 0.04f - scrollbarOffset);
			GUI.Label (new Rect (0.05f * Screen.width, (0 - scrollbarOffset) * Screen.height, 0, 0), "+", smallbutton.style);
		}
		else
		{
			GUI.Label (new Rect (0.05f * Screen.width, (0 - scrollbarOffset) * Screen.height, 0, 0), ">", smallbutton.style);
		}

		if (GUI.Button (new Rect (0 * Screen.width, (0.05f - scrollbarOffset + bestTimeOffset) * Screen.height, 0.88f * Screen.width, 0.05f * Screen.height), "    Average time: " + Utility.MakeNiceTimeString (lesStats.GetAverageTime ()), stat.style))
		{
			if (!displayColorAverageTime)
			{
				displayColorAverageTime = true;
				averageTimeOffset = 0.25f;
			}
			else
			{
				displayColorAverageTime = false;
				averageTimeOffset = 0f;
			}
		}
		if (displayColorAverageTime)
		{

			DisplayColorStats("AverageTime", 0.09f - scrollbarOffset + bestTimeOffset);
			GUI.Label (new Rect (0.05f * Screen.width, (0.05f - scrollbarOffset + bestTimeOffset) * Screen.height, 0, 0), "+", smallbutton.style);
		}
		else
		{
			GUI.Label (new Rect (0.05f * Screen.width, (0.05f - scrollbarOffset + bestTimeOffset) * Screen.height, 0, 0), ">", smallbutton.style);
		}

		if (GUI.Button (new Rect (0 * Screen.width, (0.1f - scrollbarOffset + bestTimeOffset + averageTimeOffset) * Screen.height, 0.88f * Screen.width, 0.05f * Screen.height), "    Completed runs: " + lesStats.GetTotalFinish (), stat.style))
		{
			if (!displayColorCompletedRuns)
			{
				displayColorCompletedRuns = true;
				completedRunsOffset = 0.25f;
			}
			else
			{
				displayColorCompletedRuns = false;
				completedRunsOffset = 0f;
			}
		}
		if (displayColorCompletedRuns)
		{
			DisplayColorStats("CompletedRuns", 0.14f - scrollbarOffset + bestTimeOffset + averageTimeOffset);
			GUI.Label (new Rect (0.05f * Screen.width, (0.1f - scrollbarOffset + bestTimeOffset + averageTimeOffset) * Screen.height, 0, 0), "+", smallbutton.style);
		}
		else
		{
			GUI.Label (new Rect (0.05f * Screen.width, (0.1f - scrollbarOffset + bestTimeOffset + averageTimeOffset) * Screen.height, 0, 0), ">", smallbutton.style);
		}

		// The rate is a fraction; it is scaled to a percentage with one decimal, so 0.4567 becomes
		// "45.7%".
		if (GUI.Button (new Rect (0 * Screen.width, (0.15f - scrollbarOffset + bestTimeOffset + averageTimeOffset + completedRunsOffset) * Screen.height, 0.88f * Screen.width, 0.05f * Screen.height), "    Success Rate: " + (lesStats.GetSuccessRate () * 100).ToString ("n1") + "%", stat.style))
		{
			if (!displayColorSuccessRate)
			{
				displayColorSuccessRate = true;
				succesRateOffset = 0.25f;
			}
			else
			{
				displayColorSuccessRate = false;
				succesRateOffset = 0f;
			}
		}
		if (displayColorSuccessRate)
		{
			DisplayColorStats("SuccessRate", 0.19f - scrollbarOffset + bestTimeOffset + averageTimeOffset + completedRunsOffset);
			GUI.Label (new Rect (0.05f * Screen.width, (0.15f - scrollbarOffset + bestTimeOffset + averageTimeOffset + completedRunsOffset) * Screen.height, 0, 0), "+", smallbutton.style);
		}
		else
		{
			GUI.Label (new Rect (0.05f * Screen.width, (0.15f - scrollbarOffset + bestTimeOffset + averageTimeOffset + completedRunsOffset) * Screen.height, 0, 0), ">", smallbutton.style);
		}
		// -----  End of Column (color) elements -----

		// show Scrollbar if needed -----
		if (0.20f + bestTimeOffset + averageTimeOffset + completedRunsOffset + succesRateOffset >= 0.61f)
		{
			// Calculate bar sizes -----
			scrollbarAreaLenght = 0.20f + bestTimeOffset + averageTimeOffset + completedRunsOffset + succesRateOffset;
			// The scrollbar shows only when the content height (0.20 plus the expansion offsets)
			// reaches 0.61, which takes at least two expanded rows. The thumb length is the
			// visible 0.6 times the visible-to-total ratio. With two rows open the height is 0.70,
			// giving 0.6 × 0.6 / 0.7 ≈ 0.514.
			scrollbarLenght = 0.6f * (0.6f / scrollbarAreaLenght);

			// Check if we track the mouse -----
			if (Input.anyKeyDown)
			{
				// Resets the reference point on a fresh press, so the first drag frame has no
				// jump.
				lastMousePosition = Input.mousePosition.y / Screen.height;
			}

			//Draw bar at position -----
			GUI.DrawTexture (new Rect (0.92f * Screen.width, scrollbarPosition * Screen.height, 0.01f * Screen.width, scrollbarLenght * Screen.height), Resources.Load("Textures/blacksquare") as Texture, ScaleMode.StretchToFill);

			// Button drag overbar -----
			if (GUI.RepeatButton (new Rect (0.88f * Screen.width, 0 * Screen.height, 0.08f * Screen.width, 0.7f * Screen.height), string.Empty, stat.style))
			{
				//Calculate offset to draw elements -----
				mousePosition = Input.mousePosition.y / Screen.height;
				// Moving the mouse up raises its bottom-origin y and lowers scrollbarPosition, so
				// the thumb follows the pointer.
				if (Mathf.Abs (mousePosition - lastMousePosition) > 0f)
				{
					scrollbarPosition += lastMousePosition - mousePosition;
					if (scrollbarPosition < 0)
					{
						scrollbarPosition = 0;
					}
					if (scrollbarPosition > 0.6f - scrollbarLenght)
					{
						scrollbarPosition = 0.6f - scrollbarLenght;
					}
					lastMousePosition = mousePosition;
				}
				else
				{
					// When the pointer has not moved, 0.6 − (mouse − 0.1) = 0.7 − mouse converts
					// it to a y inside the group. A click above the thumb moves the thumb's top to
					// it; a click below moves the thumb's bottom to it.
					if (0.6f - (mousePosition - 0.1f) < scrollbarPosition)
					{
						scrollbarPosition = 0.6f - (mousePosition - 0.1f);
					}
					if (0.6f - (mousePosition - 0.1f) > scrollbarPosition + scrollbarLenght)
					{
						scrollbarPosition = 0.6f - (mousePosition - 0.1f) - scrollbarLenght;
					}
				}
				// Maps the thumb range 0..(0.6 − length) onto the content range 0..(area − 0.6).
				// With area 0.70 and length ≈ 0.514, a position of 0.043 gives an offset of 0.05.
				scrollbarOffset = (scrollbarPosition / (0.6f - scrollbarLenght)) * (scrollbarAreaLenght - 0.6f);
			}

			// Button drag list -----
			if (GUI.RepeatButton (new Rect (0 * Screen.width, 0 * Screen.height, 0.88f * Screen.width, 0.6f * Screen.height), string.Empty, stat.style))
			{
				//Calculate offset to draw elements -----
				mousePosition = Input.mousePosition.y / Screen.height;
				if (Mathf.Abs (mousePosition - lastMousePosition) > 0f)
				{
					// The sign is the reverse of the thumb drag, so dragging the list up moves the
					// content up with the pointer.
					scrollbarPosition -= lastMousePosition - mousePosition;
					if (scrollbarPosition < 0)
					{
						scrollbarPosition = 0;
					}
					if (scrollbarPosition > 0.6f - scrollbarLenght)
					{
						scrollbarPosition = 0.6f - scrollbarLenght;
					}
					scrollbarOffset = (scrollbarPosition / (0.6f - scrollbarLenght)) * (scrollbarAreaLenght - 0.6f);
					lastMousePosition = mousePosition;
				}
			}
		}
		else
		{
			// When the content fits, the offset returns to 0 so every row is drawn from the top.
			scrollbarOffset = 0f;
		}

		// All Group end
		GUI.EndGroup ();
		// Global group end
	}
	
	private void DisplayColorStats (string statsType, float positionY)
	{
		// The switch replaces this array. The loop reads six entries, so each colour-order getter
		// must return at least six.
		int [] colors = new int[6];

		switch (statsType)
		{
			case "BestTime":
				colors = lesStats.GetBestTimeColorOrder();
				break;
			case "AverageTime":
				colors = lesStats.GetAverageTimeColorOrder();
				break;
			case "CompletedRuns":
				colors = lesStats.GetCompletedRunsColorOrder();
				break;
			case "SuccessRate":
				colors = lesStats.GetSuccesRateColorOrder();
				break;
		}
		float position = positionY;
		for (int i = 0; i < 6; i++)
		{
			DisplayOneColorStats (colors [i], statsType, position);
			position = position + 0.04f;
		}
	}

	
	private void DisplayOneColorStats (int color, string statsType, float positionY)
	{
		string content = string.Empty;
		
		switch (statsType)
		{
			case "BestTime":
				// Each case turns the colour's value into display text in the same format as its
				// summary row.
				content = Utility.MakeNiceTimeString (lesStats.GetBestTimeOfColor(color));
				break;
			case "AverageTime":
				content = Utility.MakeNiceTimeString(lesStats.GetAverageTimeOfColor (color));
				break;
			case "CompletedRuns":
				content = lesStats.GetTotalFinishOfColor(color).ToString();
				break;
			case "SuccessRate":
				content = (lesStats.GetSuccessRateOfColor (color) * 100).ToString("n1") + "%";
				break;
			default:
				content = string.Empty;
				break;
		}
		
		// Affichage de la couleur + stat ----
		GUI.DrawTexture (new Rect (0.1f * Screen.width, positionY * Screen.height, 0.05f * Screen.width, 0.05f * Screen.width), Resources.Load("Textures/" + Utility.GetColorFromNumber (color)) as Texture, ScaleMode.ScaleToFit);
		GUI.Label  (new Rect (0.4f * Screen.width, positionY * Screen.height, 0f * Screen.width, 0f * Screen.height), content, colorstat.style);
	}
	
	/// <summary>
	/// Passes raw world stats text into the StatsObject this screen reads from; lesStats is created
	/// in Start, so this depends on Start having run first.
	/// </summary>
	public void FeedWorldDataToStatsObject (string data)
	{
		lesStats.SetStatsRaw (data);
	}
}
