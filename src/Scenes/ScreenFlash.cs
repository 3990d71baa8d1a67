using UnityEngine;

// What the battle scene's PlayMaker FSMs did on the events Flash, LifeFlash, SwipeFlash and Score
// (wired to the message "Flash"): show a tinted overlay for a moment, in real time.
public class ScreenFlash : MonoBehaviour {
	public Renderer overlay;
	public Color color = Color.white;
	public float length = 0.3f;

	private float flashTime = -1;

	void Flash() {
		overlay.enabled = true;
		overlay.material.color = color;
		flashTime = Time.realtimeSinceStartup;
	}

	void Update() {
		if (flashTime >= 0 && Time.realtimeSinceStartup - flashTime > length) {
			overlay.enabled = false;
			flashTime = -1;
		}
	}
}
