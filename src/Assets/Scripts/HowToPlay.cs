/*
 * Shows a fixed how-to-play page of centred text lines and a BACK button. Pressing BACK adds a
 * MainMenu component to the same object and destroys this one, the same screen-swap pattern the
 * other menu screens use.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour {
	private AGUITextElement title;
	private AGUITextElement text;
	private AGUITextElement backbutton;

	// Use this for initialization
	void Start () {
		title = new AGUITextElement( 0.5f, 0.08f, 10, TextAnchor.UpperCenter); 
		text = new AGUITextElement( 0.00f, 0.00f, 14, TextAnchor.UpperCenter); 
		backbutton = new AGUITextElement(0.05f, 0.9f, 0.4f, 0.1f, 8, TextAnchor.MiddleCenter);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// render to screen
	void OnGUI(){
		GUI.Label(title.Position (), "how to play", title.style);
		GUI.Label(new Rect (0.5f * Screen.width, 0.4f * Screen.height, 0, 0), "touch the screen", text.style);
		GUI.Label(new Rect (0.5f * Screen.width, 0.45f * Screen.height, 0, 0), "to jump and make", text.style);
		GUI.Label(new Rect (0.5f * Screen.width, 0.50f * Screen.height, 0, 0), "your way up to the", text.style);
		GUI.Label(new Rect (0.5f * Screen.width, 0.55f * Screen.height, 0, 0), "top of the mighty", text.style);
		// The closing line uses the title style rather than the body text style.
		GUI.Label(new Rect (0.5f * Screen.width, 0.60f * Screen.height, 0, 0), " babel tower!", title.style);



		if(GUI.Button(backbutton.Position (), "BACK", backbutton.style) ){
			gameObject.AddComponent<MainMenu>();
			Destroy(gameObject.GetComponent<HowToPlay>());
		}
	}
}
