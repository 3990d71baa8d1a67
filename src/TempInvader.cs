using UnityEngine;

/// <summary>
/// Plays doubleparryslash at 1.25 speed, the same speed-up the hero's clips get.
/// </summary>
public class TempInvader : MonoBehaviour {
	// Use this for initialization
	void Start () {
		animation["doubleparryslash"].speed = 1.25f;
		animation.CrossFade("doubleparryslash");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
