/*
 * Reset sets the saved music volume and starts playing; once isDead is set, Update fades the
 * volume out over fadeTime seconds, then stops.
 */
using UnityEngine;

public class BattleMusic : MonoBehaviour {
	public bool isDead;
	public float fadeTime = 2f;
	
	public void Reset() {
		isDead = false;
		audio.volume = SaveState.MusicVolume;
		audio.Play();
	}
	
	void Update() {
		if (isDead && audio.isPlaying) {
			audio.volume -= SaveState.MusicVolume * Time.deltaTime / fadeTime;
			if (audio.volume <= 0) {
				audio.Stop();
			}
		}
	}
}
