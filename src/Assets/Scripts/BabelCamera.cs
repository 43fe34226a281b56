using UnityEngine;

public class BabelCamera : MonoBehaviour {
	private GameObject player;
	private Vector3 offset;

	// keeps the camera where it stands from the player
	void Start () {
		player = GameObject.Find("Player");
		offset = transform.position - player.transform.position;
	}

	void Update () {
		transform.position = player.transform.position + offset;
	}
}
