/*
 * Shows one text at a given position for showTime seconds, through the static lockedMapPopup that
 * Awake sets. StartPopup with an empty text hides it, which Update does when the time is up.
 */
using UnityEngine;

public class LockedMapPopup : MonoBehaviour {
	public static LockedMapPopup lockedMapPopup;
	
	public GameObject popup;
	public SpriteText popupText;
	public float showTime = 3f;
	
	private float startTime;
	private bool showing;
	
	void Awake() {
		lockedMapPopup = this;
		popup.SetActiveRecursively(false);
	}
	
	void Update() {
		if (showing && Time.time - startTime > showTime) {
			StartPopup(string.Empty, transform.position);
		}
	}
	
	public void StartPopup(string text, Vector3 position) {
		showing = text != string.Empty;
		popup.SetActiveRecursively(showing);
		if (showing) {
			transform.position = position;
			popupText.Text = text;
			startTime = Time.time;
		}
	}
}
