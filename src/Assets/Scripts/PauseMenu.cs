/*
 * Draws an invisible pause toggle in the top-right corner with immediate-mode GUI. Pausing stops
 * the music through the InGameSound component on the same GameObject and sets Time.timeScale to 0.
 * While paused it shows either a restart/sound/quit menu or a screen with two volume sliders,
 * chosen by isSoundMenu. Start loads the slider values from PlayerPrefs, using 0.5 for music and
 * 0.4 for effects when no value is stored. Dragging a slider writes the new value straight back to
 * PlayerPrefs. isPause is static so PlayerBehaviour can read it to block jumping while paused.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	/// <summary>
	/// Static fields keep their value across scene loads, so Start must clear this; PlayerBehaviour
	/// checks it before every jump.
	/// </summary>
	public static bool isPause;
	/// <summary>
	/// Selects which submenu OnGUI draws while paused; it is set back to false each time the game
	/// is paused, so every pause opens on the main menu.
	/// </summary>
	private bool isSoundMenu;
	/// <summary>
	/// Normalized slider values from 0 to 1, stored under the "SoundMusic" and "SoundFX" keys.
	/// </summary>
	private float musicPosition;
	private float sfxPosition;

	private AGUITextElement pausemenu;
	private AGUITextElement pausebutton;
	
	// Use this for initialization
	void Start () 
	{

		// Initialize textelements -----
		pausemenu = new AGUITextElement (0f, 0f, 10, TextAnchor.MiddleCenter);
		pausebutton = new AGUITextElement (0.97f, 0.12f, 6, TextAnchor.UpperRight);
	
		// Without this reset, RESTART (which reloads the scene from a paused state) would start
		// the new scene still flagged as paused.
		isPause = false;
		isSoundMenu = false;

		if (PlayerPrefs.HasKey ("SoundMusic"))
		{
			musicPosition = PlayerPrefs.GetFloat ("SoundMusic");
		}
		else
		{
			musicPosition = 0.5f;
		}

		if (PlayerPrefs.HasKey ("SoundFX"))
		{
			sfxPosition = PlayerPrefs.GetFloat ("SoundFX");
		}
		else
		{
			sfxPosition = 0.4f;
		}

	}
	
	void Update () 
	{
	}

	void OnGUI ()
	{
		
		// This hit area spans GUI y 0.1–0.25 of the height from the top, which is 0.75–0.9 from
		// the bottom in mouse coordinates. PlayerBehaviour ignores input in that corner, so
		// clicking here does not also make the player jump.
		if (GUI.Button (new Rect (0.87f * Screen.width, 0.1f * Screen.height, 0.13f * Screen.width, 0.15f * Screen.height), string.Empty, new GUIStyle ()))
		{
			if (isPause == false)
			{
				gameObject.GetComponent<InGameSound> ().PlayMusic (false);
				isSoundMenu = false;
				// A timeScale of 0 stops FixedUpdate physics, but OnGUI keeps running, so the menu
				// still responds.
				Time.timeScale = 0;
				isPause = true;
			}
			else
			{
				gameObject.GetComponent<InGameSound> ().PlayMusic (true);
				Time.timeScale = 1;
				isPause = false;
			}
		}
		
		if (isPause == false)
		{
			GUI.Label (pausebutton.Position(), ")", pausebutton.style);
		}
		else
		{
			GUI.Label (pausebutton.Position(), ">", pausebutton.style);
			if (isSoundMenu == false)
			{
				DrawPauseMenu ();
			}
			else
			{
				DrawSoundMenu ();
			}
		}
	}
	
	private void DrawPauseMenu()
	{		
		if (GUI.Button (new Rect(0.3f * Screen.width,0.3f * Screen.height,0.4f * Screen.width,0.1f * Screen.height), "RESTART", pausemenu.style))
		{
			// timeScale is global and outlives the scene, so it is restored before loading;
			// otherwise the reloaded game would start frozen.
			Time.timeScale = 1;
			Application.LoadLevel ("Game");
		}
		
		if (GUI.Button (new Rect(0.3f * Screen.width,0.45f * Screen.height,0.4f * Screen.width,0.1f * Screen.height), "SOUND", pausemenu.style))
		{
			isSoundMenu = true;
		}
		
		if (GUI.Button (new Rect(0.3f * Screen.width,0.6f * Screen.height,0.4f * Screen.width,0.1f * Screen.height), "QUIT", pausemenu.style))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString ("LoadMenu", "MainMenu");
			Application.LoadLevel ("Menu");
		}
	}

	private void DrawSoundMenu()
	{
		GUI.Label  (new Rect(0.5f * Screen.width, 0.3f * Screen.height, 0f * Screen.width, 0f * Screen.height), "Music", pausemenu.style);
		GUI.DrawTexture (new Rect(0.1f * Screen.width, 0.4f * Screen.height, 0.8f * Screen.width, 0.01f * Screen.height), Resources.Load("Textures/blacksquare") as Texture, ScaleMode.StretchToFill);
		// Knob x = track left + position × (track width − knob side). On a 1000×500 screen at
		// position 0.5: 100 + 0.5 × (800 − 30) = 485.
		GUI.DrawTexture (new Rect (0.1f * Screen.width + musicPosition * (0.8f * Screen.width - 0.06f * Screen.height), 0.375f * Screen.height, 0.06f * Screen.height, 0.06f * Screen.height), Resources.Load("Textures/blacksquare") as Texture, ScaleMode.StretchToFill);
		if (GUI.RepeatButton (new Rect (0.1f * Screen.width, 0.35f * Screen.height, 0.8f * Screen.width, 0.15f * Screen.height), string.Empty, pausemenu.style))
		{
			// Maps mouse x to 0..1 over 0.13–0.87 of the width, which is narrower than the 0.1–0.9
			// track. For example, x = 0.5 of the width gives (0.5 − 0.13) / 0.74 = 0.5. Values
			// outside the range are clamped below.
			musicPosition = (Input.mousePosition.x / Screen.width - 0.13f) / 0.74f;
			if (musicPosition < 0.0f)
			{
				musicPosition = 0.0f;
			}
			if (musicPosition > 1.0f)
			{
				musicPosition = 1.0f;
			}
			PlayerPrefs.SetFloat ("SoundMusic", musicPosition);
			// Music volume is applied on every drag frame, right after the value is stored.
			gameObject.GetComponent<InGameSound> ().AdjustVolume ();
		}

		GUI.Label (new Rect(0.5f * Screen.width, 0.6f * Screen.height, 0f * Screen.width, 0f * Screen.height), "SFX", pausemenu.style);
		GUI.DrawTexture (new Rect (0.1f * Screen.width, 0.7f * Screen.height, 0.8f * Screen.width, 0.01f * Screen.height), Resources.Load("Textures/blacksquare") as Texture, ScaleMode.StretchToFill);
		GUI.DrawTexture (new Rect (0.1f * Screen.width + sfxPosition * (0.8f * Screen.width - 0.06f * Screen.height), 0.675f * Screen.height, 0.06f * Screen.height, 0.06f * Screen.height), Resources.Load("Textures/blacksquare") as Texture, ScaleMode.StretchToFill);
		if (GUI.RepeatButton (new Rect (0.1f * Screen.width, 0.65f * Screen.height, 0.8f * Screen.width, 0.15f * Screen.height), string.Empty, pausemenu.style))
		{
			sfxPosition = (Input.mousePosition.x / Screen.width - 0.13f) / 0.74f;
			if (sfxPosition < 0.0f)
			{
				sfxPosition = 0.0f;
			}
			if (sfxPosition > 1.0f)
			{
				sfxPosition = 1.0f;
			}
			// The SFX value is only saved here; AdjustVolume runs when BACK is pressed.
			PlayerPrefs.SetFloat ("SoundFX", sfxPosition);
		}

		if (GUI.Button (new Rect(0.05f * Screen.width, 0.9f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height), "BACK", pausemenu.style))
		{
			gameObject.GetComponent<InGameSound> ().AdjustVolume ();
			isSoundMenu = false;
		}
	}
}
