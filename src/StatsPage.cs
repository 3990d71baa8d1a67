/*
 * Writes five lifetime statistics, one per line, into this object's SpriteText when it starts.
 */
using UnityEngine;

public class StatsPage : MonoBehaviour {
	void Start() {
		string temp = string.Empty;
		
		temp += WaveManager.SecondsToTime(SaveState.TotalTimePlayed) + "\n";
		temp += SaveState.TotalInvadersKilled + "\n";
		// The longest survival is the largest of three stored per-map times, each 0 when unset.
		int surviveTime = Mathf.Max(new int[] {P31Prefs.GetInt("LongestTimeCrowsLanding", 0), P31Prefs.GetInt("LongestTimeBurningSands", 0), P31Prefs.GetInt("LongestTimeFrostWindPass", 0)});
		temp += WaveManager.SecondsToTime(surviveTime) + "\n";
		temp += SaveState.TotalHailsSurivived + "\n";
		temp += SaveState.TotalCoinsLooted;
		
		GetComponent<SpriteText>().Text = temp;
	}
}
