/*
 * Shows a score text at a point, holds it idleTime seconds, then Tick slides it to the score
 * display over translateTime and clears it.
 */
using UnityEngine;

public class ScorePopup : MonoBehaviour {
	public static StatisticsManager statisticsManager;
	public float idleTime = 2f;
	public float translateTime = 1f;
	
	Vector3 spawnPoint;
	SpriteText spriteText;
	float spawnTime;
	
	public bool inPlay;
	
	void Awake() {
		spriteText = GetComponent<SpriteText>();
	}
	
	public void Init(string text, Vector3 spawn) {
		spawnPoint = spawn;
		spriteText.Text = text;
		spawnTime = Time.realtimeSinceStartup;
		inPlay = true;
		transform.position = spawnPoint;
	}
	
	/// <summary>
	/// Called by its owner each frame; statisticsManager must be set. Real time ignores time scale:
	/// with defaults, 2.5 s after Init it is halfway.
	/// </summary>
	public void Tick() {
		if (Time.realtimeSinceStartup - spawnTime > idleTime) {
			transform.position = Vector3.Lerp(spawnPoint, statisticsManager.scoreText.transform.position, (Time.realtimeSinceStartup - spawnTime - idleTime) / translateTime);
			if (Time.realtimeSinceStartup - spawnTime > idleTime + translateTime) {
				inPlay = false;
				spriteText.Text = "";
			}
		}
	}
}
