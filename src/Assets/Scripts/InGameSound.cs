/*
 * Plays the level's looping music and sound effects from the camera. It uses two AudioSources, one
 * for music and one for effects. Start loads the clips, sets the volumes from PlayerPrefs and
 * starts the music. Later calls can re-read the volumes, pause or resume the music, or play
 * one-shot effects.
 */
using UnityEngine;

public class InGameSound : MonoBehaviour {
	private AudioSource music;
	private AudioSource effects;
	private AudioClip jump;
	private AudioClip landing;
	private AudioClip frontCollision;

	void Start () {
		music = gameObject.AddComponent<AudioSource>();
		music.clip = (AudioClip)Resources.Load("Sounds/Music");
		music.loop = true;
		effects = gameObject.AddComponent<AudioSource>();
		jump = (AudioClip)Resources.Load("Sounds/Jump");
		landing = (AudioClip)Resources.Load("Sounds/Landing");
		frontCollision = (AudioClip)Resources.Load("Sounds/FrontCollision");
		AdjustVolume();
		PlayMusic(true);
	}

	public void AdjustVolume () {
		// Missing volume keys fall back to 0.5 for music and 0.4 for effects.
		music.volume = PlayerPrefs.HasKey("SoundMusic") ? PlayerPrefs.GetFloat("SoundMusic") : 0.5f;
		effects.volume = PlayerPrefs.HasKey("SoundFX") ? PlayerPrefs.GetFloat("SoundFX") : 0.4f;
	}

	public void PlayMusic (bool play) {
		if (play) {
			music.Play();
		} else {
			// Pause keeps the music's position, so the next Play resumes it.
			music.Pause();
		}
	}

	public void PlayJump () {
		effects.PlayOneShot(jump);
	}

	public void PlayLanding () {
		effects.PlayOneShot(landing);
	}

	public void PlayFrontCollision () {
		effects.PlayOneShot(frontCollision);
	}
}
