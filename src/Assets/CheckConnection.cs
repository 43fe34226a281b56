/*
 * Shows a connection-check screen, then hands the object over to the main menu. Start makes sure a
 * shared object named "ConnectionObject" with a Connection component exists. Update copies its
 * status string every frame, and OnGUI draws the message that matches it.
 */
using UnityEngine;


public class CheckConnection : MonoBehaviour {

	/// <summary>
	/// Style for the smaller explanation lines, used only in the "no" case.
	/// </summary>
	private AGUITextElement statut;
	private AGUITextElement textObject;
	private string text;
	private Connection laConnection;

	/// <summary>
	/// Time at Start; it keeps the checking screen up for at least two seconds.
	/// </summary>
	private float starttime;

	// Use this for initialization
	void Start () {
		starttime = Time.time;
		// Reuses an existing ConnectionObject, if there is one, rather than creating a second.
		if(!GameObject.Find("ConnectionObject")){
			GameObject navetteprefab = new GameObject("ConnectionObject");
			navetteprefab.AddComponent<Connection>();
		}

		laConnection = GameObject.Find ("ConnectionObject").GetComponent<Connection> ();
		textObject = new AGUITextElement (0.0f,0.0f, 10,TextAnchor.MiddleCenter);
		statut = new AGUITextElement (0.0f,0.0f, 16,TextAnchor.MiddleCenter);
		text = "";
	
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame, so OnGUI always shows the latest status.
		text = laConnection.GetStatut ();
	}

	void OnGUI() {
		// "starting", "checking" and "ok" all show the same checking text. An empty or unknown
		// status draws nothing.
		switch (text) {
		case "ok":
			// If "ok" arrives at 0.5 s, the menu is added only once Time.time - starttime exceeds
			// 2.0, e.g. at 2.01 s. The MainMenu check stops a second menu being added, since OnGUI
			// can run again before this component is gone.
			if(!gameObject.GetComponent<MainMenu>() && Time.time-starttime > 2.0f) {
				gameObject.AddComponent<MainMenu>();
				// Destroy is deferred, so the labels below still draw during this pass.
				Destroy(gameObject.GetComponent<CheckConnection>());
			}
			GUI.Label (new Rect(0.5f * Screen.width, 0.3f * Screen.height,0f,0f), "checking", textObject.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.35f * Screen.height,0f,0f), "internet", textObject.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.4f * Screen.height,0f,0f), "...", textObject.style);
			break;
		case "starting":
			GUI.Label (new Rect(0.5f * Screen.width, 0.3f * Screen.height,0f,0f), "checking", textObject.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.35f * Screen.height,0f,0f), "internet", textObject.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.4f * Screen.height,0f,0f), "...", textObject.style);
			break;
		case "checking":
			GUI.Label (new Rect(0.5f * Screen.width, 0.3f * Screen.height,0f,0f), "checking", textObject.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.35f * Screen.height,0f,0f), "internet", textObject.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.4f * Screen.height,0f,0f), "...", textObject.style);
			break;
		case "no":
			GUI.Label (new Rect(0.5f * Screen.width, 0.3f * Screen.height,0f,0f), "no connection", textObject.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.35f * Screen.height,0f,0f), "found", textObject.style);
			
			GUI.Label (new Rect(0.5f * Screen.width, 0.5f * Screen.height,0f,0f), "sorry, you need an", statut.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.54f*Screen.height,0f,0f), "internet connection", statut.style);			
			GUI.Label (new Rect(0.5f * Screen.width, 0.58f * Screen.height,0f,0f), "to play the free", statut.style);
			GUI.Label (new Rect(0.5f * Screen.width, 0.62f * Screen.height,0f,0f), "version of Babel", statut.style);
			break;
		}
	}
}
