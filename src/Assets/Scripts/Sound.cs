/*
 * Sound settings screen with two horizontal sliders, Music and SFX. Their positions, from 0 to 1,
 * are loaded from and saved to the PlayerPrefs keys "SoundMusic" and "SoundFX", defaulting to 0.5
 * and 0.4 when unset. Each slider is a drawn track and knob under an invisible RepeatButton, and
 * this screen only stores the values. BACK swaps back to MainMenu.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
	private AGUITextElement title;
	private AGUITextElement subtitle;
	private AGUITextElement backbutton;
	private float musicPosition;
	private float sfxPosition;

	// Use this for initialization
	void Start () {
		title = new AGUITextElement( 0.5f, 0.08f, 10, TextAnchor.UpperCenter);
		subtitle = new AGUITextElement( 0.0f, 0.0f, 10, TextAnchor.MiddleCenter);
		backbutton = new AGUITextElement(0.05f, 0.9f, 0.4f, 0.1f, 8, TextAnchor.MiddleCenter);

		// get
		if (PlayerPrefs.HasKey ("SoundMusic")) {
			musicPosition = PlayerPrefs.GetFloat("SoundMusic");
		} else {
			// default
			musicPosition = 0.5f;
		}

		if (PlayerPrefs.HasKey ("SoundFX")) {
			sfxPosition = PlayerPrefs.GetFloat("SoundFX");
		} else {
			// default
			sfxPosition = 0.4f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI(){
		// page name
		GUI.Label(title.Position(), "SOUND", title.style);

		// music
		GUI.Label(new Rect(0.5f * Screen.width, 0.3f * Screen.height, 0.0f, 0.0f), "Music", subtitle.style);
		GUI.DrawTexture(new Rect (0.1f * Screen.width, 0.4f * Screen.height, 0.8f * Screen.width, 0.01f * Screen.height), (Texture)Resources.Load ("Textures/blacksquare"), ScaleMode.StretchToFill);
		// The knob's own width (0.06 of screen height) is subtracted from its travel, so at
		// position 1 its right edge lands on the track end at 0.9 of screen width.
		GUI.DrawTexture(new Rect (0.1f * Screen.width + musicPosition * (0.8f * Screen.width - 0.06f * (Screen.height)), 0.375f * Screen.height, 0.06f * Screen.height, 0.06f * Screen.height), (Texture)Resources.Load ("Textures/blacksquare"), ScaleMode.StretchToFill);
		// RepeatButton reports true on every pass while held, so the value follows the pointer and
		// is saved continuously while dragging.
		if (GUI.RepeatButton(new Rect (0.1f * Screen.width, 0.35f * Screen.height, 0.8f * Screen.width, 0.15f * Screen.height), string.Empty, subtitle.style)) {
			// get value and min max
			musicPosition = (Input.mousePosition.x / Screen.width - 0.13f)/0.74f;
			if(musicPosition < 0){
				musicPosition = 0;
			}
			if(musicPosition > 1){
				musicPosition = 1;
			}

			// save
			PlayerPrefs.SetFloat("SoundMusic", musicPosition);
		}

		// FX
		GUI.Label(new Rect(0.5f * Screen.width, 0.6f * Screen.height, 0.0f, 0.0f), "SFX", subtitle.style);
		GUI.DrawTexture(new Rect (0.1f * Screen.width, 0.7f * Screen.height, 0.8f * Screen.width, 0.01f * Screen.height), (Texture)Resources.Load ("Textures/blacksquare"), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect (0.1f * Screen.width + sfxPosition * (0.8f * Screen.width - 0.06f * (Screen.height)), 0.675f * Screen.height, 0.06f * Screen.height, 0.06f * Screen.height), (Texture)Resources.Load ("Textures/blacksquare"), ScaleMode.StretchToFill);
		// Uses the same pointer mapping and clamping as the music slider.
		if (GUI.RepeatButton(new Rect (0.1f * Screen.width, 0.65f * Screen.height, 0.8f * Screen.width, 0.15f * Screen.height), string.Empty, subtitle.style)) {
			// get value and min max
			sfxPosition = (Input.mousePosition.x / Screen.width - 0.13f)/0.74f;
			if(sfxPosition < 0){
				sfxPosition = 0;
			}
			if(sfxPosition > 1){
				sfxPosition = 1;
			}
			
			// save
			PlayerPrefs.SetFloat("SoundFX", sfxPosition);
		}


		if(GUI.Button(backbutton.Position (), "BACK", backbutton.style) ){
			gameObject.AddComponent<MainMenu>();
			Destroy(gameObject.GetComponent<Sound>());
		}
	}
}
