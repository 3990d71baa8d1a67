/*
 * Plays scene-wide sounds and effects, reached through the static s field set in Awake.
 * SpawnEffect may instantiate a spark prefab or a plain audio prefab at a transform. It then picks
 * a clip for the requested sound type and plays it once, from the new object's audio source or
 * from this object's own source when nothing was spawned. Four of the six sound types avoid
 * repeating the clip last picked for that type.
 */
using System;
using System.Linq;
using UnityEngine;

public class SoundsAndEffects : MonoBehaviour {

	public enum EffectType {
		None,
		MetalSpark,
		Dust,
	}
	
	public enum SoundType {
		None,
		MetalClash,
		SwordOnShield,
		FleshSlash,
		SwordWhip,
		Grunt,
		Pain,
	}
	
	public GameObject metalSparkPrefab;
	public GameObject blankAudioPrefab;
	
	public AudioClip[] metalClash;
	public AudioClip[] swordOnShield;
	public AudioClip[] fleshSlash;
	public AudioClip[] SwordWhip;
	public AudioClip[] grunt;
	public AudioClip[] pain;
	
	public AudioClip swipeGood;
	public AudioClip swipeMultiplier;
	public AudioClip swipePerfect;

	public AudioClip[] randomSwipes;
	public AudioClip[] randomPerfectSwipes;
	
	public AudioClip questComplete;
	
	private int lastSwordOnShield = -1;
	private int lastFleshSlash = -1;
	private int lastSwordWhip = -1;
	private int lastGrunt = -1;
	
	public static SoundsAndEffects s;

	void Awake () {
		s = this;
	}
	
	public void SpawnEffect (EffectType eType, SoundType sType, Transform spawnPoint) {
		
		// Defaults to this object, so the clip still plays here on low-end devices where no prefab
		// is spawned.
		GameObject newObject = gameObject;
		AudioClip clip = null ;

		//------- Effect
		if (!SaveState.isLowEndDevice) {
			if (eType == EffectType.MetalSpark) {

				//------- Spawn sparks effect
				newObject =
					Instantiate(
						metalSparkPrefab,
						spawnPoint.position,
						spawnPoint.rotation
					) as GameObject;
			} else {
				newObject =
					Instantiate(
						blankAudioPrefab,
						spawnPoint.position,
						spawnPoint.rotation
					) as GameObject;
			}
		}
		
		//------ Play audio
		if (sType == SoundType.FleshSlash) {
			
			//------ Random from array except last clip
			int t = UnityEngine.Random.Range (0, fleshSlash.Length);
			
			// Redraws until the pick differs from the last one. With a single clip the loop is
			// skipped, so it cannot spin forever. For example, with 3 clips and a last pick of 1,
			// a draw of 1 is retried until 0 or 2 comes up.
			while (t == lastFleshSlash && fleshSlash.Length > 1) {
				t = UnityEngine.Random.Range (0, fleshSlash.Length);
			}
			
			lastFleshSlash = t;
			clip = fleshSlash[lastFleshSlash];
			
		} else if (sType == SoundType.SwordWhip) {
		
			//------ Random from array except last clip
			int t = UnityEngine.Random.Range (0, SwordWhip.Length);
			
			while (t == lastSwordWhip && SwordWhip.Length > 1) {
				t = UnityEngine.Random.Range (0, SwordWhip.Length);
			}
			
			lastSwordWhip = t;
			clip = SwordWhip[lastSwordWhip];
			
		} else if (sType == SoundType.Grunt) {
			
			//------ Random from array except last clip
			int t = UnityEngine.Random.Range (0, grunt.Length);
			
			while (t == lastGrunt && grunt.Length > 1) {
				t = UnityEngine.Random.Range (0, grunt.Length);
			}
			
			lastGrunt = t;
			clip = grunt[lastGrunt];	
			
		} else if (sType == SoundType.MetalClash) {
			// Metal clash and pain clips skip the no-repeat rule, so the same clip can play twice
			// in a row.
			clip = metalClash[UnityEngine.Random.Range(0,metalClash.Length)];							
		} else if (sType == SoundType.Pain) {
			clip = pain[UnityEngine.Random.Range(0,pain.Length)];							
		} else if (sType == SoundType.SwordOnShield) {
			
			//------ Random from array except last clip
			int t = UnityEngine.Random.Range (0, swordOnShield.Length);
			
			while (t == lastSwordOnShield && swordOnShield.Length > 1) {
				t = UnityEngine.Random.Range (0, swordOnShield.Length);
			}
			
			lastSwordOnShield = t;
			clip = swordOnShield[lastSwordOnShield];
		}
		
		//------- Play clip
		newObject.audio.PlayOneShot(clip);
	}
	
	public void PlayRandomSwipe () {
		// Plays on this object's own audio source, never on a spawned one.
		audio.PlayOneShot(randomSwipes[UnityEngine.Random.Range(0,randomSwipes.Length)]);
	}
	
}
