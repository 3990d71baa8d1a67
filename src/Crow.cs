/*
 * Returns a crow ahead of the hero once a wait drawn between spawnTimeLow and spawnTimeHigh has
 * passed since isDead was set. Update sets isDead itself when the crow drops despawnDistance
 * behind him without being tapped, and does nothing until Hero.hero exists.
 */
using UnityEngine;

public class Crow : MonoBehaviour {
	public bool isDead;
	public float deathTime;
	public float spawnTime;
	public float spawnTimeLow = 10f;
	public float spawnTimeHigh = 20f;
	public bool isFlying = true;
	public bool flyingForward = true;
	
	public float spawnDistance = 30f;
	public float despawnDistance = 20f;
	
	private LootObject lootObject;
	private Vector3 startPosition;
	
	void Awake() {
		lootObject = GetComponent<LootObject>();
		startPosition = transform.position;
	}
	
	void Update() {
		if (!Hero.hero) {
			return;
		}
		float heroX = Hero.hero.transform.position.x;
		if (!isDead && !lootObject.tapped && transform.position.x < heroX - despawnDistance) {
			// Flown past the hero unscooped: it comes back later like a dead one.
			isDead = true;
			deathTime = Time.time;
			spawnTime = Random.Range(spawnTimeLow, spawnTimeHigh);
		}
		// This test also reads deathTime and spawnTime, so whatever sets isDead needs to set them
		// as well.
		if (isDead && Time.time - deathTime > spawnTime) {
			transform.position = new Vector3(heroX + spawnDistance, startPosition.y, startPosition.z);
			isDead = false;
			isFlying = true;
			flyingForward = true;
			foreach (Renderer r in lootObject.extraRenderers) {
				r.enabled = true;
				r.material.color = new Color(.5f, .5f, .5f, 1);
			}
			lootObject.ResetCrow();
		}
	}
}
