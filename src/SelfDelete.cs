/*
 * Destroys its game object once lifeSpan seconds have passed since its first frame.
 */
using UnityEngine;

public class SelfDelete : MonoBehaviour {

	private float spawnTime; 
	public float lifeSpan = 2;

	void Start () {
		spawnTime = Time.time;
	}
	
	void Update () {
		if (Time.time - spawnTime > lifeSpan) Destroy (gameObject);
	}
}
