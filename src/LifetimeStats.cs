/*
 * Saves the last score and per-level bests under keys suffixed with the level name, then adds
 * session time and the perfect swipe count to SaveState totals and resets both.
 */
using UnityEngine;

public class LifetimeStats : MonoBehaviour {	
	public static float timeLevelStarted = 0;
	public static int perfectSwipes = 0;
	
	
	public static void MapStatsUpdate(QuestManager.Quest.QuestLevel level, int score, int enemiesKilled, int timeSurvived, int distance){
		string mapKey = level.ToString();
		
		//update the last score for current map
		P31Prefs.SetInt("LastScore" + mapKey, score);
		
		//high score...up to 32-bit int
		if (score > P31Prefs.GetInt("HighScore" + mapKey)) {
			P31Prefs.SetInt("HighScore" + mapKey, score);
		}
		
		// Each best is replaced only when the new value is strictly greater than the stored one.
		if (enemiesKilled > P31Prefs.GetInt("MostEnemiesKilled" + mapKey)) {
			P31Prefs.SetInt("MostEnemiesKilled" + mapKey, enemiesKilled);
		}
		
		if (timeSurvived > P31Prefs.GetInt("LongestTime" + mapKey)) {
			P31Prefs.SetInt("LongestTime" + mapKey, timeSurvived);
		}
		
		if (distance > P31Prefs.GetInt("MaxDistance" + mapKey)) {
			P31Prefs.SetInt("MaxDistance" + mapKey, distance);		}
		
		//general aggregate for all levels
		
		SaveState.TotalTimePlayed += Mathf.FloorToInt(Time.realtimeSinceStartup - timeLevelStarted);
		// Resetting the start time means the next call adds only time since this one; a start of
		// 100.4 s and a call at 161.9 s adds 61, and the fraction is dropped, not carried.
		timeLevelStarted = Time.realtimeSinceStartup;
	
		SaveState.TotalPerfectSwipes += perfectSwipes;
		// Reset so the same swipes are not added to the total twice.
		perfectSwipes = 0;
	}
}
