/*
 * Talks to the high-score server over HTTP from coroutines. PostScore signs and sends one finished
 * run. The update routine first sends the per-colour try counts held in PlayerPrefs, then stores
 * the high-score text under rawDataScore. When stats are asked for, it also passes the world stats
 * to a Stats object if one exists. Each request carries an MD5 of its values followed by
 * secretKey.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class HSController : MonoBehaviour {
	public static string url = "http://localhost:8080/";
	private string secretKey = "BabelTourDeBabel";

	public void UpdateHighScore () {
		StartCoroutine(UpdateOnline(false));
	}

	public void UpdateStats () {
		StartCoroutine(UpdateOnline(true));
	}

	public void PostScore (string name, string color, float time) {
		StartCoroutine(PostScoreOnline(name, color, time));
	}

	private IEnumerator PostScoreOnline (string name, string color, float time) {
		// The time goes through the invariant culture in both the hash and the URL, so a decimal
		// comma in the current culture cannot make them differ.
		string hash = Utility.Md5Sum(name + color + time.ToString(CultureInfo.InvariantCulture) + secretKey);
		WWW post = new WWW(url + "addscore?name=" + WWW.EscapeURL(name) + "&color=" + color + "&time=" + time.ToString(CultureInfo.InvariantCulture) + "&hash=" + hash);
		yield return post;
	}

	// sends the tries waiting to be posted, then fetches the high scores, and the stats if asked
	private IEnumerator UpdateOnline (bool withStats) {
		// Colour numbers run from 1 to 6. A count is reset only when its post returns without
		// error, so failed tries are sent again on the next update.
		for (int i = 1; i <= 6; i++) {
			string couleur = Utility.GetColorFromNumber(i);
			int count = PlayerPrefs.GetInt(couleur + "tryWaitingToPostOnline");
			if (count > 0) {
				WWW post = new WWW(url + "addtry?color=" + couleur + "&count=" + count + "&hash=" + Utility.Md5Sum(couleur + count + secretKey));
				yield return post;
				if (post.error == null) {
					PlayerPrefs.SetInt(couleur + "tryWaitingToPostOnline", 0);
				}
			}
		}

		WWW scores = new WWW(url + "highscores");
		yield return scores;
		if (scores.error == null) {
			PlayerPrefs.SetString("rawDataScore", scores.text);
		}

		if (withStats) {
			WWW stats = new WWW(url + "stats");
			yield return stats;
			Stats statsScreen = FindObjectOfType<Stats>();
			if (stats.error == null && statsScreen) {
				statsScreen.FeedWorldDataToStatsObject(stats.text);
			}
		}
	}
}
