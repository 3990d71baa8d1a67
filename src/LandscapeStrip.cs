/*
 * Serializable data for one scenery strip that, when regenerated, may spawn one loot item at a
 * random spawn point and remembers it so Unload can destroy it through the scrolling manager.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LandscapeStrip {
	public Transform transform;
	public Transform[] rotatableTiles;
	public Transform[] vegetation;
	public Transform[] solidProps;
	public bool inPlay = false;
	public Transform[] lootSmallSpawn;
	public Transform[] lootLargeSpawn;
	List<GameObject> lootToDelete = new List<GameObject>();
	
	public void Regenerate(ScrollingManager scrollingManager) {	
		// Large loot is tried first, and small loot only after that roll fails, using a fresh
		// roll; with chances 0.1 and 0.5, small loot appears about 0.9*0.5 = 45% of the time.
		if (Random.Range(0f, 1f) < scrollingManager.lootLargeChance) {
			lootToDelete.Add(scrollingManager.SpawnLoot(true, lootLargeSpawn[Random.Range(0, lootLargeSpawn.Length)]));
			// The new item is the last list entry; the message raises no error when nothing on it
			// receives it.
			lootToDelete[lootToDelete.Count - 1].SendMessage("ReorientHintArrow", SendMessageOptions.DontRequireReceiver);
		}
		else if (Random.Range(0f, 1f) < scrollingManager.lootSmallChance) {
			lootToDelete.Add(scrollingManager.SpawnLoot(false, lootSmallSpawn[Random.Range(0, lootSmallSpawn.Length)]));
			lootToDelete[lootToDelete.Count - 1].SendMessage("ReorientHintArrow", SendMessageOptions.DontRequireReceiver);
		}
		else {
			
		}
	}
	
	public void Unload(ScrollingManager scrollingManager) {
		foreach(GameObject go in lootToDelete) {
			scrollingManager.DestroyGo(go);
		}
		// Clearing stops a later Unload from destroying the same objects again.
		lootToDelete.Clear();
	}
	
	public override string ToString() {
		return this.transform.name;
	}
}
