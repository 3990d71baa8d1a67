/*
 * Each PauseButton call flips the static paused flag, stopping or restoring game time and showing
 * or hiding the panel.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	public static bool paused;
	
	public GameObject pausePanel;
	
	void Awake() {
		paused = false;
		if (pausePanel) {
			pausePanel.SetActiveRecursively(false);
		}
	}
	
	public void PauseButton() {
		paused = !paused;
		Time.timeScale = paused ? 0 : 1;
		if (pausePanel) {
			pausePanel.SetActiveRecursively(paused);
		}
	}
}
