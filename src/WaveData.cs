/*
 * Stores the per-wave settings edited in the inspector and makes this instance reachable through
 * the static waveData field. When glyphs are disabled in the save state, Awake turns off glyph
 * display for every wave.
 */
using UnityEngine;

public class WaveData : MonoBehaviour {

	public static WaveData waveData;
	
	[System.Serializable]
	public class Wave {
		/// <summary>
		/// The total of the four glyph timing phases. With the default values it is 1 + 1 + 1 + 1 =
		/// 4.
		/// </summary>
		public float TotalTime { get { return glyphPerfectTime+glyphGreatTime+glyphGoodTime+glyphEarlyTime; } }
		
		public float slomoDampen = 0;
		public float comboChance = 0;
		public float length = 25;
		
		public bool displayGlyph = false;
		
		/// <summary>
		/// Not serialized, so this field is not saved with the inspector data and starts false.
		/// </summary>
		[System.NonSerialized]
		public bool alternateBackgroundInvader = false;
		
		public float glyphEarlyTime = 1;
		public float glyphGoodTime = 1;
		public float glyphGoodBlinkRate = 0.3f;
		public float glyphGreatTime = 1;
		public float glyphGreatBlinkRate = 0.2f;
		public float glyphPerfectTime = 1;
		public float glyphPerfectBlinkRate = 0.1f;
		public float glyphCrossScreenTime = 2;
		public float gapBetweenEnemies = 1;
		public float arrowHailTime = 60;
		
		public int goldBonusPerEnemy = 15;
		public int goldBonusPerArrowHail = 50;		
	}
	
	public Wave[] waves;
	
	// ------------------ Unity
	
	void Awake () {
		waveData = this;
		
		if (!SaveState.GlyphEnabled) {
			foreach (Wave w in waves) w.displayGlyph = false;
		}
	}
	
}
