/*
 * Whenever the hero's animation stops, restarts the fighting stance clip and pushes the hero
 * forward by its x offset from bip.
 */
using UnityEngine;

public class AnimTestScreen : MonoBehaviour {
	
	public Animation hero;
	public Transform bip;
	
	void Start () {
	
	}
	
	void Update () {
		if (!hero.isPlaying) {
			hero.Play("fightingStance");
			hero.transform.Translate(Vector3.forward * (bip.position.x - hero.transform.position.x));	
		}
	}
	
}
