/*
 * Positions the main camera and switches its rendered layers. Update draws all layers while
 * drawBackground is set; otherwise it hides layers 8 and 10 and activates bloodRage. CameraLerp
 * blends two shotAngles anchors directly. SetCameraTarget only rebuilds the iTween arguments that
 * MoveTowardsOrigin applies on each call, and MoveTowardsDeathCam does the same toward anchor 8
 * over 2 seconds. LoadDeathscreen either schedules a resurrection or loads a level-specific death
 * scene on top of the current scene.
 */
using UnityEngine;
using System.Collections;

public class MainSceneCamera : MonoBehaviour {
	public bool drawBackground = true;
	
	public GameObject bloodRage;
	
	public Camera thisCamera;
	public Transform[] shotAngles;
	
	private int currentCameraIndex;
	
	private float translationTime;
	
	/// <summary>
	/// Field of view in units of 40 degrees: a fov of 60 reads as 1.5, and setting 0.5 gives 20.
	/// </summary>
	public float NormalizedFov {
		get {
			return thisCamera.fov / 40;
		}
		set {
			thisCamera.fov = value * 40;
		}
	}
	
	private Hashtable moveHt;
    private Hashtable rotateHt;
    
    private Hashtable moveHtDeath;
    private Hashtable rotateHtDeath;
	
	/// <summary>
	/// shotAngles needs at least nine entries, because anchor 8 is the death pose. The starting
	/// arguments use anchor 0 and time 0.
	/// </summary>
	void Awake() {
	    bloodRage.gameObject.SetActiveRecursively(false);
	    
		thisCamera = camera;
		
		moveHt = new Hashtable();
        moveHt.Add("position", shotAngles[currentCameraIndex].localPosition);
        moveHt.Add("islocal", true);
        moveHt.Add("time", 0);
        
        rotateHt = new Hashtable();
        rotateHt.Add("rotation", shotAngles[currentCameraIndex].localEulerAngles);
        rotateHt.Add("islocal", true);
        rotateHt.Add("time", 0);
        
        moveHtDeath = new Hashtable();
        moveHtDeath.Add("position", shotAngles[8].localPosition);
        moveHtDeath.Add("islocal", true);
        moveHtDeath.Add("time", 2);
        
        rotateHtDeath = new Hashtable();
        rotateHtDeath.Add("rotation", shotAngles[8].localEulerAngles);
        rotateHtDeath.Add("islocal", true);
        rotateHtDeath.Add("time", 2);
		
	}
	
	void Update() {
        
		if (drawBackground) {
			camera.cullingMask = -1; // everything
			// The active checks avoid calling SetActiveRecursively every frame.
			if (bloodRage.active) {
			    bloodRage.SetActiveRecursively(false);
    		}
		} else {
            // -1 has every bit set, and subtracting 256 and 1024 clears bits 8 and 10, giving
            // -1281.
            camera.cullingMask = -1 - (1 << 8) - (1 << 10); // everything except layers 8 and 10
			if (!bloodRage.active) {
			    bloodRage.SetActiveRecursively(true);
			}
		}
		
		if (transform.localPosition == shotAngles[currentCameraIndex].localPosition) {
			return;
		}
		
		
		
		
		
	}
	
	/// <summary>
	/// Stores the anchor and time and refills the shared hashtables in place. Nothing moves until
	/// MoveTowardsOrigin runs.
	/// </summary>
	public void SetCameraTarget(float timeToAnimate, int cameraIndex) {
	    currentCameraIndex = cameraIndex;
	    translationTime = timeToAnimate;
	    
	    moveHt.Clear();
        moveHt.Add("position", shotAngles[currentCameraIndex].localPosition);
        moveHt.Add("islocal", true);
        moveHt.Add("time", translationTime);
        
        rotateHt.Clear();
        rotateHt.Add("rotation", shotAngles[currentCameraIndex].localEulerAngles);
        rotateHt.Add("islocal", true);
        rotateHt.Add("time", translationTime);
	}
	
	public void CameraLerp(int cameraIndexLeft, int cameraIndexRight, float val) {
	    // Out-of-range indices are clamped, so -1 uses anchor 0 and 99 uses the last anchor.
	    if (cameraIndexLeft > shotAngles.Length-1) {
		    cameraIndexLeft = shotAngles.Length-1;
		}
	    if (cameraIndexRight > shotAngles.Length-1) {
		    cameraIndexRight = shotAngles.Length-1;
		}
		
		if (cameraIndexLeft < 0) {
		    cameraIndexLeft = 0;
		}
	    if (cameraIndexRight < 0) {
		    cameraIndexRight = 0;
		}
		
	    // Position blends the anchors' local positions, while rotation blends and assigns their
	    // world rotations. Both Lerp calls clamp val to the range 0 to 1.
	    transform.localPosition = Vector3.Lerp(shotAngles[cameraIndexLeft].localPosition, shotAngles[cameraIndexRight].localPosition, val);
	    transform.rotation = Quaternion.Lerp(shotAngles[cameraIndexLeft].rotation, shotAngles[cameraIndexRight].rotation, val);
	}
	
	public void MoveTowardsOrigin() {
		// Stops once the position matches the anchor, using Unity's approximate Vector3 equality.
		// Rotation is not checked.
		if (transform.localPosition == shotAngles[currentCameraIndex].localPosition) {
			return;
		}
        
        // iTween's Update variants advance one step per call, so this must be called each frame to
        // arrive.
        iTween.MoveUpdate(gameObject, moveHt);
        iTween.RotateUpdate(gameObject, rotateHt);
		
	}
	
	public void MoveTowardsDeathCam() {
		if (transform.localPosition == shotAngles[8].localPosition) {
			return;
		}
		
        iTween.MoveUpdate(gameObject, moveHtDeath);
        iTween.RotateUpdate(gameObject, rotateHtDeath);
	}
	
	/// <summary>
	/// Hides the HUD camera in every case before choosing between resurrection and a death scene.
	/// </summary>
	public void LoadDeathscreen() {
	    GameObject.Find("HUDCamera").camera.enabled = false;
		
		// A crow-granted resurrection skips the death scene and calls ResurrectHero after 0.1
		// seconds.
		if (ScoreScreen.gotResurrectStatueFromCrow && ScoreScreen.resurrectStatueActive) {
		    StatisticsManager.waveManager.Invoke("ResurrectHero", 0.1f);
		} else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.BurningSands) {
	        // Each level stores a return scene chosen by nightMode and loads its own death scene
	        // additively.
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"BurningSand":"BurningSand_night";
		    Application.LoadLevelAdditive("BurningSand_DeathScene");
		} else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.CrowsLanding) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"CrowsLanding":"CrowsLanding_night";
		    Application.LoadLevelAdditive("Deathscreen");
	    } else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.FrostWindPass) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"FrostWind":"FrostWind_night";
		    Application.LoadLevelAdditive("FrostWind_DeathScene");
	    } else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.TitanSpine) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"TitanSpine":"TitanSpine_night";
		    Application.LoadLevelAdditive("TitanSpine_DeathScene");
	    } else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HavenWoods) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"HavensWood":"HavensWood_night";
		    Application.LoadLevelAdditive("HavenWoods_Deathscene");
	    } else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KrakensReach) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"KrakensReach":"KrakensReach_night";
		    Application.LoadLevelAdditive("KrakensReach_Deathscene");
	    } else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HellsBog) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"HellsBog":"HellsBog_night";
		    Application.LoadLevelAdditive("HellsBog_Deathscene");
	    } else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.DragonsHold) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"DragonsHold":"DragonsHold_night";
		    Application.LoadLevelAdditive("DragonsHold_Deathscene");
	    } else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KingTomb) {
	        ScoreScreen.levelToReturnTo = QuestManager.nightMode?"KingTomb":"KingTomb_night";
		    Application.LoadLevelAdditive("KingTomb_DeathScene");
	     
	    }else {
	        // Unlisted levels return to the currently loaded scene and use the generic
	        // Deathscreen.
	        ScoreScreen.levelToReturnTo = Application.loadedLevelName;
		    Application.LoadLevelAdditive("Deathscreen");
	    }
	    
	    
	    
	    
	}

}
