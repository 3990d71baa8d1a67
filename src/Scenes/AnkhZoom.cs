using UnityEngine;

// What the ankh of the life meter did on the messages the battle sends it: "ResetZoom" (a crow gave it)
// pops it in at its size; "Zoom" (it raised the hero) grows it, fades it and hides it, in real time.
public class AnkhZoom : MonoBehaviour {
	public float zoomTime = 1f;
	public float zoomScale = 3f;

	private Vector3 size;
	private float zoomStart = -1;

	void Awake() {
		size = transform.localScale;
	}

	void ResetZoom() {
		zoomStart = -1;
		transform.localScale = size;
		renderer.material.color = Color.white;
	}

	void Zoom() {
		zoomStart = Time.realtimeSinceStartup;
	}

	void Update() {
		if (zoomStart < 0) {
			return;
		}
		float t = (Time.realtimeSinceStartup - zoomStart) / zoomTime;
		transform.localScale = size * Mathf.Lerp(1, zoomScale, t);
		renderer.material.color = Color.Lerp(Color.white, Color.clear, t);
		if (t >= 1) {
			renderer.enabled = false;
			ResetZoom();
		}
	}
}
