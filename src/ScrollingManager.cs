/*
 * Drives a side-scrolling camera and recycles landscape strips around it. Start splits landscapes
 * into a fixed-size in-play array and a pool, places the distance banner, and registers this
 * manager with the Dragon under "Beasts". Each Update then eases this object toward the chosen
 * focus, advances the banner, and rotates strips once the camera nears the end of those in play.
 * The camera's x movement each frame is passed to the parallax layers. Other objects call
 * SpawnLoot and SetFocalPointtoDragon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScrollingManager : MonoBehaviour {
	
	public Transform cameraRoot;
	// Start and focus point for all scrolling objects.
	public Transform heroSpawnPoint;
	
	public SkyTint skyTint;
	
	public enum FocalPoint { HeroTransform, HeroRoot, Static, Other };
	
	public FocalPoint focalPoint;
	
	public GameObject[] lootSmallPrefabs;
	public GameObject[] lootLargePrefabs;
	public float lootSmallChance = 0.5f;
	public float lootLargeChance = 0.05f;
	
	public LandscapeStrip[] landscapes;
	private LandscapeStrip[] landscapesInPlay;
	private List<LandscapeStrip> unusedLandscapes;
	private int currentLandscape;
	public int landscapesToKeepInPlay = 5;
	public float landscapeWidth = 10.0f;

	public SpriteText distanceBanner;
	private int lastDistancePlanted;
	private Vector3 distanceBannerInitPosition;
	public int distanceInterval = 50;
		
	public Transform heroTransform;
	public Transform heroRoot;
	public Transform otherTarget;
	
	public ParallaxLayer[] parallaxLayers;
	
	private Vector3 lastHeroPos;
	private Vector3 lastCameraPos;
	
	private WaveManager waveManager;
	
	void Start() {
		waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		if (distanceBanner) {
			// The banner starts one interval right of the spawn point; with spawn x 0 and interval
			// 50 it sits at x 50 reading "50m".
			distanceBanner.transform.parent.position = new Vector3(heroSpawnPoint.position.x + distanceInterval, distanceBanner.transform.parent.position.y, distanceBanner.transform.parent.position.z);
			distanceBanner.Text = distanceInterval + "m";
			lastDistancePlanted = distanceInterval;
			distanceBannerInitPosition = distanceBanner.transform.parent.position;
		}
		
		ParallaxLayer.cameraTrans = cameraRoot;
		
		// The array needs at least three strips, since strips 0 to 2 are never regenerated at
		// start and the rotation reads the second-to-last slot. landscapes must hold at least this
		// many entries.
		if (landscapesToKeepInPlay < 3) {
			landscapesToKeepInPlay = 3;
		}
		
		// Landscapes 0 through (landscapesToKeepInPlay - 1) will start in play.
		landscapesInPlay = new LandscapeStrip[landscapesToKeepInPlay];
		for (int i = 0; i < landscapesToKeepInPlay; i++) {
			landscapesInPlay[i] = landscapes[i];
		}
		// The rest will start out of play.
		unusedLandscapes = new List<LandscapeStrip>();
		for (int i = landscapesToKeepInPlay; i < landscapes.Length; i++) {
			unusedLandscapes.Add(landscapes[i]);
		}
		
		foreach (LandscapeStrip s in landscapesInPlay) { s.inPlay = true; }
		// Only strips from index 3 up get fresh content here; the first three keep what the scene
		// gave them.
		for (int i = 3; i < landscapesInPlay.Length; i++) {
			landscapesInPlay[i].Regenerate(this);
		}

		lastHeroPos = heroTransform.position;
		lastCameraPos = transform.position;

		GameObject.Find("Beasts").GetComponent<Dragon>().SetScrollManager(this);
	}
	
	void Update() {
		
		if (heroTransform == null) return;
		
		// Start out just focused on the hero.
		// We want more control so the camera doesn't jitter so much.
		if (focalPoint == FocalPoint.HeroTransform) lastHeroPos = heroTransform.position;
		else if (focalPoint == FocalPoint.HeroRoot) lastHeroPos = heroRoot.position;
		else if (focalPoint == FocalPoint.Other) lastHeroPos = otherTarget.position;
		
		// Static skips both the target read and this offset, so the camera keeps heading for the
		// last x it stored. y and z are copied from the current position, so only x changes.
		if (focalPoint != FocalPoint.Static) lastHeroPos.x += 1.5f;
		lastHeroPos.y = transform.position.y;
		lastHeroPos.z = transform.position.z;
		// The step is capped at 0.9 units per frame, so catch-up speed depends on frame rate.
		transform.position = Vector3.MoveTowards(transform.position, lastHeroPos, 0.9f);
		
		// Distance banner.
		if (distanceBanner) {
			// distanceInterval / 2 is integer division. With 50, the banner jumps once the hero is
			// more than 25 units past it, moving to spawn x + 100 with the text "100m".
			if (heroTransform.position.x - distanceBanner.transform.parent.position.x > distanceInterval / 2) {
				lastDistancePlanted += distanceInterval;
				distanceBanner.transform.parent.position = new Vector3(heroSpawnPoint.position.x + lastDistancePlanted, distanceBanner.transform.parent.position.y, distanceBanner.transform.parent.position.z);
				distanceBanner.Text = lastDistancePlanted + "m";
			}
		}
		
		// If we have flown all the way across the first landscape strip...
		// (we do 1.5 strips, so we don't see it empty before generating)
				
		if ((cameraRoot.position.x + 10) > landscapesInPlay[landscapesInPlay.Length - 1].transform.position.x -  landscapeWidth*1.5f) {
			
			// 1) Deactivate and cache the first landscape in attendance and give it to
			// the unplayed list.
			
			landscapesInPlay[0].inPlay = false;
			// This runs when cameraRoot x + 10 passes the last strip's x minus 1.5 widths; with
			// width 10 and the last strip at 40, that is camera x above 15.
			landscapesInPlay[0].Unload(this);
			// The strip goes back into the pool before a new one is taken, so the pool is never
			// empty when GrabNewLandscape runs.
			unusedLandscapes.Add(landscapesInPlay[0]);
						
			// 2) Shift the playing landscapes to the original landscape's place
			// then, the last landscape, which is now empty, change over the the "next"
			// landscape
			
			for (int i = 0; i < landscapesInPlay.Length - 1; i++) {
				landscapesInPlay[i] = landscapesInPlay[i + 1];
			}

			// The pool works first in, first out. If landscapes holds exactly
			// landscapesToKeepInPlay strips, the strip just unloaded comes straight back.
			landscapesInPlay[landscapesInPlay.Length - 1] = GrabNewLandscape();
			// The new strip is butted one landscapeWidth right of the previous last strip, keeping
			// its y and z.
			landscapesInPlay[landscapesInPlay.Length - 1].transform.position = new Vector3(landscapesInPlay[landscapesInPlay.Length - 2].transform.position.x + landscapeWidth, landscapesInPlay[landscapesInPlay.Length - 2].transform.position.y, landscapesInPlay[landscapesInPlay.Length - 2].transform.position.z);
			landscapesInPlay[landscapesInPlay.Length - 1].inPlay = true;
			landscapesInPlay[landscapesInPlay.Length - 1].Regenerate(this);
			
			// 3) That's it!
		}
		
		// Parallax layer animation.
		foreach (ParallaxLayer p in parallaxLayers) {
			// The delta is this object's x movement since the last frame, not cameraRoot's.
			p.Tick(transform.position.x - lastCameraPos.x);
		}
		
		lastCameraPos = transform.position;
	}
	
	private LandscapeStrip GrabNewLandscape() {
		LandscapeStrip landscape = unusedLandscapes[0];
		unusedLandscapes.RemoveAt(0);
		return landscape;
	}
	
	public void DestroyGo(GameObject toDestroy) {
		Destroy(toDestroy);
	}
	
	public GameObject SpawnLoot(bool isBigLoot, Transform t) {
		if (isBigLoot) {
			return Instantiate(lootLargePrefabs[UnityEngine.Random.Range(0, lootLargePrefabs.Length)], t.position, t.rotation) as GameObject;
		}	else {
			int r = UnityEngine.Random.Range(0, lootSmallPrefabs.Length);
			// While health is full, a prefab named "LifePotion" is redrawn until another prefab
			// comes up. The int Range excludes its upper bound, so r is always a valid index.
			while (waveManager.HealthFull && lootSmallPrefabs[r].name == "LifePotion") {
				r = UnityEngine.Random.Range(0, lootSmallPrefabs.Length);
			}

			return Instantiate(lootSmallPrefabs[r], t.position, t.rotation) as GameObject;
		}
	}
	
	/// <summary>
	/// 0 follows trans, 1 follows the hero, and any other value freezes the focus at its last x.
	/// </summary>
	public void SetFocalPointtoDragon(int val, Transform trans = null) {
		if (val == 0) {
			focalPoint = FocalPoint.Other;
			otherTarget = trans;
		} else if (val == 1) {
			focalPoint = FocalPoint.HeroTransform;
		} else {
			focalPoint = FocalPoint.Static;
		}
	}
}
