/*
 * Colour-selection screen. Start spawns the "Bonhomme" prefab and plays its "<colour>_Selection"
 * animator state for the colour saved under PlayerPrefs "playerCouleur", defaulting to and saving
 * "Vert". OnGUI draws six face swatches, each covered by an invisible button. A click saves that
 * colour and switches the animator state at the frame the previous state had reached, so the
 * preview changes colour without restarting its cycle. BACK returns to MainMenu and destroys the
 * preview, and PLAY loads the Game scene.
 */
using UnityEngine;

public class PlayerSelection : MonoBehaviour {
	private AGUITextElement title;
	private AGUITextElement selection;
	private AGUITextElement playbutton;
	private AGUITextElement backbutton;

	private Animator selectionAnimator;
	private SpriteRenderer selectionSpriteRenderer;
	private GameObject selectionDisplay;


	// Use this for initialization
	void Start () {
		title = new AGUITextElement(0.5f, 0.08f, 10, TextAnchor.UpperCenter);
		selection = new AGUITextElement(0.5f, 0.23f, 14, TextAnchor.MiddleCenter);
		playbutton = new AGUITextElement(0.55f, 0.9f, 0.4f, 0.1f,8, TextAnchor.MiddleCenter);
		backbutton = new AGUITextElement(0.05f, 0.9f, 0.4f, 0.1f,8, TextAnchor.MiddleCenter);

		// create object
		selectionDisplay = Instantiate (Resources.Load ("Bonhomme")) as GameObject;

		// get animator and sprite renderer
		selectionAnimator = selectionDisplay.GetComponent<Animator> ();
		selectionSpriteRenderer = selectionDisplay.GetComponent<SpriteRenderer> ();

		// default person
		if (PlayerPrefs.HasKey ("playerCouleur")) {
			// The saved value is used as a state-name prefix, so it must be a colour name that has
			// a matching "_Selection" state.
			selectionAnimator.Play (PlayerPrefs.GetString ("playerCouleur") + "_Selection");
		} else {
			selectionAnimator.Play ("Vert_Selection");
			PlayerPrefs.SetString ("playerCouleur", "Vert");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}


	// render to screen
	void OnGUI(){
		GUI.Label(title.Position (), "Play", title.style);
		GUI.Label(selection.Position (), "Choose your color:", selection.style);

		// black
		GUI.DrawTexture(new Rect(0.1225f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), (Texture)Resources.Load("Textures/Noir"), ScaleMode.ScaleToFit );
		// The button repeats the swatch rect with an empty label, so the texture drawn just above
		// acts as its face. Swatches are 0.08 of screen width square and are spaced 0.135 of width
		// apart.
		if (GUI.Button(new Rect( 0.1225f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, selection.style)) {
			PlayerPrefs.SetString("playerCouleur", "Noir");
			// Plays on layer 0, starting from the current frame's position in the cycle (see
			// GetNormalisedTimeFrameFromSpriteName).
			selectionAnimator.Play ("Noir_Selection", 0, GetNormalisedTimeFrameFromSpriteName(selectionSpriteRenderer.sprite.name));
		}

		// brun
		GUI.DrawTexture(new Rect(0.2575f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), (Texture)Resources.Load("Textures/Brun"), ScaleMode.ScaleToFit );
		if (GUI.Button(new Rect( 0.2575f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, selection.style)) {
			PlayerPrefs.SetString("playerCouleur", "Brun");
			selectionAnimator.Play ("Brun_Selection", 0, GetNormalisedTimeFrameFromSpriteName(selectionSpriteRenderer.sprite.name));
		}

		// rouge
		GUI.DrawTexture(new Rect(0.3925f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), (Texture)Resources.Load("Textures/Rouge"), ScaleMode.ScaleToFit );
		if (GUI.Button(new Rect( 0.3925f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, selection.style)) {
			PlayerPrefs.SetString("playerCouleur", "Rouge");
			selectionAnimator.Play ("Rouge_Selection", 0, GetNormalisedTimeFrameFromSpriteName(selectionSpriteRenderer.sprite.name));
		}

		// jaune
		GUI.DrawTexture(new Rect(0.5275f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), (Texture)Resources.Load("Textures/Jaune"), ScaleMode.ScaleToFit );
		if (GUI.Button(new Rect( 0.5275f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, selection.style)) {
			PlayerPrefs.SetString("playerCouleur", "Jaune");
			selectionAnimator.Play ("Jaune_Selection", 0, GetNormalisedTimeFrameFromSpriteName(selectionSpriteRenderer.sprite.name));
		}

		// blanc
		GUI.DrawTexture(new Rect(0.6625f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), (Texture)Resources.Load("Textures/Blanc"), ScaleMode.ScaleToFit );
		if (GUI.Button(new Rect( 0.6625f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, selection.style)) {
			PlayerPrefs.SetString("playerCouleur", "Blanc");
			selectionAnimator.Play ("Blanc_Selection", 0, GetNormalisedTimeFrameFromSpriteName(selectionSpriteRenderer.sprite.name));
		}

		// vert
		GUI.DrawTexture(new Rect(0.7975f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), (Texture)Resources.Load("Textures/Vert"), ScaleMode.ScaleToFit );
		if (GUI.Button(new Rect( 0.7975f * Screen.width, 0.31f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, selection.style)) {
			PlayerPrefs.SetString("playerCouleur", "Vert");
			selectionAnimator.Play ("Vert_Selection", 0, GetNormalisedTimeFrameFromSpriteName(selectionSpriteRenderer.sprite.name));
		}

		// back button
		if(GUI.Button(backbutton.Position (), "BACK", backbutton.style) ){
			// The preview is a separate scene object, so it is destroyed here along with this
			// component.
			gameObject.AddComponent<MainMenu>();

			// destroy
			Destroy(selectionDisplay);
			Destroy(gameObject.GetComponent<PlayerSelection>());
		}

		// play button
		if (GUI.Button(playbutton.Position (), "PLAY", playbutton.style) ) {
			// The chosen colour is already in PlayerPrefs, saved either by a swatch click or by
			// Start.
			Application.LoadLevel("Game");
		}
	}

	/// <summary>
	/// Reads the number after the first '_' in a sprite name and turns it into a normalised time
	/// within an eight-frame cycle: "Vert_13" gives 13 % 8 = 5, then 5 / 8 = 0.625. A name with no
	/// '_' throws IndexOutOfRangeException, and a non-integer second part throws FormatException.
	/// </summary>
	private float GetNormalisedTimeFrameFromSpriteName(string sprite){
		string[] spriteparse = sprite.Split (new char[] {'_'});
		return (int.Parse(spriteparse [1]) % 8)/ 8f;
	}

}
