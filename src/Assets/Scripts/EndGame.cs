/*
 * Ends a run when the player enters its trigger. It freezes time, adds the run to per-colour
 * totals and shows the time with a name field. On OK with a non-empty name, it files the score
 * locally, posts it to the ConnectionObject's HSController, restores time, and swaps itself for
 * HighScore.
 */
using UnityEngine;

public class EndGame : MonoBehaviour {
	private bool isFinished;
	private float finishTime;
	private string playerName;
	private string playerCouleur;

	private AGUITextElement title;
	private AGUITextElement namefield;
	private AGUITextElement okbutton;

	void Start () {
		isFinished = false;
		playerName = string.Empty;
		title = new AGUITextElement(0.5f, 0.25f, 10, TextAnchor.MiddleCenter);
		namefield = new AGUITextElement(0.1f, 0.35f, 0.8f, 0.08f, 14, TextAnchor.MiddleCenter);
		okbutton = new AGUITextElement(0.3f, 0.5f, 0.4f, 0.1f, 8, TextAnchor.MiddleCenter);

		if (PlayerPrefs.HasKey("playerCouleur")) {
			playerCouleur = PlayerPrefs.GetString("playerCouleur");
		} else {
			playerCouleur = "Vert";
		}
	}

	// the player reaches the top: the run ends
	void OnTriggerEnter (Collider other) {
		if (isFinished || other.gameObject.name != "Player") {
			return;
		}
		isFinished = true;
		finishTime = Time.timeSinceLevelLoad;
		// A time scale of 0 stops the game while the name is typed; the OK button sets it back to
		// 1.
		Time.timeScale = 0;

		// Totals are kept per colour, for example "VerttotalFinish" and "VerttotalTime".
		PlayerPrefs.SetInt(playerCouleur + "totalFinish", PlayerPrefs.GetInt(playerCouleur + "totalFinish") + 1);
		PlayerPrefs.SetFloat(playerCouleur + "totalTime", PlayerPrefs.GetFloat(playerCouleur + "totalTime") + finishTime);
	}

	void OnGUI () {
		if (!isFinished) {
			return;
		}
		GUI.Label(title.Position(), Utility.MakeNiceTimeString(finishTime), title.style);
		playerName = GUI.TextField(namefield.Position(), playerName, namefield.style);

		if (GUI.Button(okbutton.Position(), "OK", okbutton.style) && playerName != string.Empty) {
			AddToLocalHighScore();
			GameObject.Find("ConnectionObject").GetComponent<HSController>().PostScore(playerName, playerCouleur, finishTime);
			Time.timeScale = 1;
			gameObject.AddComponent<HighScore>();
			// Removing this component stops its OnGUI, so the form is not drawn again.
			Destroy(gameObject.GetComponent<EndGame>());
		}
	}

	// local top ten, fastest first: the slowest falls off
	private void AddToLocalHighScore () {
		int rank = 1;
		// Rank is the first slot that is empty or slower than this time. A tie goes after the
		// stored time, and a full table with no slower time means no entry.
		while (rank <= 10 && PlayerPrefs.HasKey(rank + "Time") && PlayerPrefs.GetFloat(rank + "Time") <= finishTime) {
			rank++;
		}
		if (rank > 10) {
			return;
		}

		// Entries from slot 9 down to rank shift one slot down, so slot 10 is overwritten and the
		// old tenth falls off.
		for (int i = 9; i >= rank; i--) {
			if (PlayerPrefs.HasKey(i + "Time")) {
				PlayerPrefs.SetString((i + 1) + "Name", PlayerPrefs.GetString(i + "Name"));
				PlayerPrefs.SetString((i + 1) + "Color", PlayerPrefs.GetString(i + "Color"));
				PlayerPrefs.SetFloat((i + 1) + "Time", PlayerPrefs.GetFloat(i + "Time"));
			}
		}
		PlayerPrefs.SetString(rank + "Name", playerName);
		PlayerPrefs.SetString(rank + "Color", playerCouleur);
		PlayerPrefs.SetFloat(rank + "Time", finishTime);
	}
}
