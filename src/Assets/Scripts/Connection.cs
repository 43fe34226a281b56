/*
 * Keeps its object alive across scene loads and adds HSController to it. At start, it fetches
 * HSController.url; the status becomes "ok" only when the reply is exactly "ok", and "no" on an
 * error or any other text.
 */
using UnityEngine;
using System.Collections;

public class Connection : MonoBehaviour {
	private string statut = "starting";

	void Awake () {
		DontDestroyOnLoad(gameObject);
		gameObject.AddComponent<HSController>();
	}

	void Start () {
		StartCoroutine(CheckInternet());
	}

	// asks the high-score server's address
	private IEnumerator CheckInternet () {
		statut = "checking";
		WWW www = new WWW(HSController.url);
		yield return www;
		if (www.error == null && www.text == "ok") {
			statut = "ok";
		} else {
			statut = "no";
		}
	}

	public string GetStatut () {
		return statut;
	}

	public bool IsInternet () {
		return statut == "ok";
	}
}
