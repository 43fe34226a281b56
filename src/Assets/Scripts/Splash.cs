/*
 * Splash screen that fades a logo label in from clear through grey to black, then hands over to
 * CheckConnection after 3.5 seconds.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	private float loadTime;
	private AGUITextElement logo;

	void Start () {
		// decide which menu to load
		if (PlayerPrefs.HasKey ("LoadMenu")) {
			// HighScore sets "MainMenu" when leaving the Game scene. This case opens MainMenu at
			// once and resets the flag so the next launch shows the splash.
			switch (PlayerPrefs.GetString ("LoadMenu")) {
			case "MainMenu":
				gameObject.AddComponent<MainMenu> ();
				PlayerPrefs.SetString ("LoadMenu", "Splash");
				Destroy (gameObject.GetComponent<Splash> ());
				break;
			}
		}

		logo = new AGUITextElement(0.5f, 0.5f, 6, TextAnchor.MiddleCenter);
		logo.style.normal.textColor = Color.clear;
		loadTime = 0.0f;

	}
	
	// Update called every frame
	void Update () {
		// loadTime is 0 and Time.time counts from app start, so these thresholds are measured from
		// launch.
		if (Time.time - loadTime > 0.5f) {
			logo.style.normal.textColor = new Color(0.5f, 0.5f, 0.5f);
		}
		
		if (Time.time - loadTime > 1.0f) {
			logo.style.normal.textColor = new Color(0.333f, 0.333f, 0.333f);
		}
		
		if (Time.time - loadTime > 1.5f) {
			logo.style.normal.textColor = new Color(0, 0, 0);
		}
		
		// transition
		if (Time.time - loadTime > 3.5f) {
			gameObject.AddComponent<CheckConnection>();
			Destroy(gameObject.GetComponent<Splash>());
		}
	}
	
	// render to screen
	void OnGUI(){
		GUI.Label(logo.Position(), "FENVONOR", logo.style);
	}
}
