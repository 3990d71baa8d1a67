/*
 * Moves the hero forward and keeps a fixed window of landscape strips ahead of the camera. Start
 * puts the first landscapesToKeepInPlay strips in play and pools the rest. Update moves the hero
 * and the sky and eases this object toward the hero. When the camera nears the last strip, Update
 * retires the first strip and places a random pooled strip one width past the last. Pressing F
 * plays a parry, during which the camera follows bip.
 */
using UnityEngine;
using System.Collections.Generic;

public class TiledScrollingManager : MonoBehaviour {

	public Transform cameraRoot;
	public LandscapeStrip[] landscapes;
	public int landscapesToKeepInPlay = 5;
	public float landscapeWidth = 10;

	private LandscapeStrip[] landscapesInPlay;
	private List<LandscapeStrip> unusedLandscapes;

	private int currentLandscape;

	public float moveSpeed;
	public Animation hero;
	public Transform bip;
	public bool followRoot;
	public Transform sky;
	
	void Start()
	{
		// The window needs at least three strips, and landscapes must hold at least that many.
		if(landscapesToKeepInPlay < 3) { landscapesToKeepInPlay = 3; }
		landscapesInPlay = new LandscapeStrip[landscapesToKeepInPlay];
		for(int i = 0; i < landscapesToKeepInPlay; ++i) {
			landscapesInPlay[i] = landscapes[i];
		}

		unusedLandscapes = new List<LandscapeStrip>();
		for(int i = landscapesToKeepInPlay; i < landscapes.Length; ++i) {
			unusedLandscapes.Add(landscapes[i]);
		}

		foreach(LandscapeStrip ls in landscapesInPlay) {
			ls.inPlay = true;
		}
	}

	void Update()
	{
		if(Input.GetKeyDown("f")) {
			hero.CrossFade("doubleParrySlash1");
			followRoot = true;
		}

		if(!hero.isPlaying && followRoot) {
			hero.Play("fightingStance");
			// After the parry, shifts the hero along its local forward axis by the x gap to bip.
			hero.transform.Translate(Vector3.forward * (bip.position.x - hero.transform.position.x));
			followRoot = false;
		}

		// Forward movement and sky parallax only happen on an object named CameraRoot.
		if(name == "CameraRoot" && !followRoot) {
			hero.transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
			sky.transform.Translate((-moveSpeed * Time.deltaTime) * 0.3f, 0, 0);
		}

		Vector3 newPosition;
		if(followRoot) {
			newPosition = bip.position;
		} else {
			newPosition = hero.transform.position;
		}
		// The target sits 1.5 units ahead of the hero in x and keeps this object's own y and z.
		newPosition.x += 1.5f;
		newPosition.y = transform.position.y;
		newPosition.z = transform.position.z;

		iTween.MoveUpdate(gameObject, newPosition, 2.5f);

		// Recycles once the camera passes 1.5 widths short of the last strip. Example: with width
		// 10 and the last strip at x 100, it triggers past x 85.
		if(cameraRoot.position.x > landscapesInPlay[landscapesInPlay.Length - 1].transform.position.x - (landscapeWidth * 1.5f)) {
			landscapesInPlay[0].inPlay = false;
			unusedLandscapes.Add(landscapesInPlay[0]);
			for(int i = 0; i < landscapesInPlay.Length - 1; ++i) {
				landscapesInPlay[i] = landscapesInPlay[i + 1];
			}
			landscapesInPlay[landscapesInPlay.Length - 1] = GrabNewLandscape();
			landscapesInPlay[landscapesInPlay.Length - 1].transform.position = new Vector3(landscapesInPlay[landscapesInPlay.Length - 2].transform.position.x + landscapeWidth, 
			                                                                               landscapesInPlay[landscapesInPlay.Length - 2].transform.position.y, 
			                                                                               landscapesInPlay[landscapesInPlay.Length - 2].transform.position.z);
			landscapesInPlay[landscapesInPlay.Length - 1].inPlay = true;
		}
	}

	private LandscapeStrip GrabNewLandscape()
	{
		// The retired strip is pooled before this call, so the pool is never empty and the same
		// strip may come straight back.
		int i = Random.Range(0, unusedLandscapes.Count);
		LandscapeStrip l = unusedLandscapes[i];
		unusedLandscapes.RemoveAt(i);
		return l;
	}
}
