/*
 * Draws a credits screen with a title, three textures, role headings and names, plus a BACK button
 * that returns to the main menu. Everything is redrawn every OnGUI pass from screen fractions.
 */
using UnityEngine;

public class Credit : MonoBehaviour {
	
	private AGUITextElement title;
	private AGUITextElement subtitle;
	private AGUITextElement credit;
	private AGUITextElement backbutton;

	// Use this for initialization
	void Start () {
		title = new AGUITextElement (0.5f,0.12f, 10,TextAnchor.UpperCenter);
		subtitle = new AGUITextElement (0.05f, 0.9f, 14,TextAnchor.MiddleCenter);
		credit = new AGUITextElement (0.05f, 0.9f, 12,TextAnchor.MiddleCenter);
		// The only element given a width and height, because its Position() is used as the
		// button's rect.
		backbutton = new AGUITextElement (0.05f, 0.9f,0.4f,0.1f, 8,TextAnchor.MiddleCenter);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		GUI.Label (title.Position (), "Credit", title.style);
		// The three textures are square, with each side at 0.12 of the screen width. The third one
		// is lowered to 0.34 and centred between the first two.
		GUI.DrawTexture(new Rect (0.32f * Screen.width, 0.25f*Screen.height,0.12f*Screen.width,0.12f*Screen.width), (Texture)Resources.Load("Textures/Blanc"),ScaleMode.ScaleToFit);
		GUI.DrawTexture(new Rect (0.56f * Screen.width, 0.25f*Screen.height,0.12f*Screen.width,0.12f*Screen.width), (Texture)Resources.Load("Textures/Blanc"),ScaleMode.ScaleToFit);
		GUI.DrawTexture(new Rect (0.44f * Screen.width, 0.34f*Screen.height,0.12f*Screen.width,0.12f*Screen.width), (Texture)Resources.Load("Textures/Blanc"),ScaleMode.ScaleToFit);
		GUI.Label (new Rect(0.5f * Screen.width, 0.5f * Screen.height,0f,0f), "Programming:", subtitle.style);
		GUI.Label (new Rect(0.5f * Screen.width, 0.55f * Screen.height,0f,0f), "Alex Martin", credit.style);
		GUI.Label (new Rect(0.5f * Screen.width, 0.65f * Screen.height,0f,0f), "Art:", subtitle.style);
		GUI.Label (new Rect(0.5f * Screen.width, 0.7f * Screen.height,0f,0f), "Sam Martin", credit.style);
		GUI.Label (new Rect(0.5f * Screen.width, 0.8f * Screen.height,0f,0f), "Music:", subtitle.style);
		GUI.Label (new Rect(0.5f * Screen.width, 0.85f * Screen.height,0f,0f), "Jordan Lee", credit.style);
		
		
		// Clicking BACK adds MainMenu to this same object and removes the credits component,
		// matching how the menus swap elsewhere.
		if(GUI.Button (backbutton.Position(),"BACK", backbutton.style)){
			gameObject.AddComponent<MainMenu>();
			Destroy(gameObject.GetComponent<Credit>());
		}
	}
}
