/*
 * Shows queued texts one at a time, each for showTime seconds measured in real time, so the queue
 * keeps moving while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestPopup : MonoBehaviour {
	public static QuestPopup questPopup;
	
	public Queue<string> popups = new Queue<string>();
	public SpriteText popupText;
	public float showTime = 2f;
	
	private float shownTime;
	private bool showing;
	
	void Awake() {
		questPopup = this;
		popupText.Text = string.Empty;
	}
	
	void Update() {
		if (showing && Time.realtimeSinceStartup - shownTime > showTime) {
			showing = false;
			popupText.Text = string.Empty;
		}
		if (!showing && popups.Count > 0) {
			showing = true;
			popupText.Text = popups.Dequeue();
			shownTime = Time.realtimeSinceStartup;
		}
	}
}
