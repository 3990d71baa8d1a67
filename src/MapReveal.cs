/*
 * Reveals a newly unlocked map on the campaign table and offers to enter it. Start reads the save
 * flags. A settled state gets one flat material. An unlocked but not yet unveiled map instead gets
 * two materials, the new map under the previous one, and Start then sets the static revealing flag
 * and redirects the first UI camera. BeginReveal starts the fade. Update fades the top layer,
 * drops it, marks the map unveiled and shows the popup, whose yes button charges 25 gold to enter.
 */
using UnityEngine;

public class MapReveal : MonoBehaviour {

	public Material reveal1Flat;
	public Material reveal1Trans;
	
	public Material reveal2Flat;
	public Material reveal2Trans;
	
	public Material reveal3Flat;
	public Material reveal3Trans;
	
	public Material reveal4Flat;
	public Material reveal4Trans;
	
	public float transitionTime;

	private float fadeStartTime;
	
	/// <summary>
	/// While this is true, Start always takes the Burning Sands reveal branch and writes
	/// UnlockedBurningSands to the save state.
	/// </summary>
	public bool testMode = true;
	
	public SpriteText revealPopupText;
	public UIButton3D revealPopupYesButton;
	public Renderer notEnoughGold;
	public Renderer bloodSmear;
	
	public string revealPopupString;
	
	public static bool revealing;
	
	private string unveiledMap;
	
	public MapLocation burningSands;
	public MapLocation frostWind;
	public MapLocation titanSpine;
	
	void Start () {
		fadeStartTime = 0;
		
		// A zero time would divide by zero in Update's fade, so it falls back to 0.1 seconds.
		if (transitionTime == 0) {
			transitionTime = .1f;
		}
		
		if (!(SaveState.UnlockedBurningSands) && !testMode) {
			renderer.material = reveal1Flat;
		} else if ((SaveState.UnlockedBurningSands && !(SaveState.UnveiledBurningSands)) || testMode) {
		    renderer.materials = new Material[2]{reveal2Flat, reveal1Trans};
			SaveState.UnlockedBurningSands = true;
			unveiledMap = "Burning Sands";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		} else if (SaveState.UnveiledBurningSands && SaveState.UnveiledBurningSands && !(SaveState.UnlockedFrostWind)) {
			renderer.material = reveal2Flat;
		} else if (SaveState.UnlockedFrostWind && !(SaveState.UnveiledFrostWind)) {
		    renderer.materials = new Material[2]{reveal3Flat, reveal2Trans};
			unveiledMap = "Frost Wind Pass";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		} else if (SaveState.UnlockedFrostWind && SaveState.UnveiledFrostWind && !(SaveState.UnlockedTitanSpine)) {
			renderer.material = reveal3Flat;
		} else if (SaveState.UnlockedTitanSpine && !(SaveState.UnveiledTitanSpine)) {
			Debug.Log("gggjdgi");
		    renderer.materials = new Material[2]{reveal4Flat, reveal3Trans};
			unveiledMap = "Titan Spine";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		} else if (SaveState.UnlockedTitanSpine && SaveState.UnveiledTitanSpine) {
			renderer.material = reveal4Flat;
		}
		
	}
	
	void Update () {
	
		// fadeStartTime stays 0 until BeginReveal runs, and only the two-material state has a
		// layer to fade.
		if (fadeStartTime != 0 && renderer.materials.Length == 2) {
			renderer.materials[1].color = Color.Lerp(Color.white, new Color(1,1,1,0), (Time.time - fadeStartTime)/transitionTime);
			
			// Color.Lerp clamps, so alpha reaches 0 once transitionTime has elapsed, which is
			// after 0.1 seconds with the fallback.
			if (renderer.materials[1].color.a <= 0) {
				revealing = false;
			    renderer.materials = new Material[1]{renderer.materials[0]};
			    revealPopupText.transform.parent.gameObject.SetActiveRecursively(true);
			    revealPopupText.Text = SaveState.txt["aNewBattlefield"].Replace("(MAP)", unveiledMap) + "\n\nCurrent gold: " + SaveState.Gold.ToString();
			    // 25 matches the price in PopupYesButton, so the warning shows exactly when entry
			    // can't be paid.
			    if (SaveState.Gold < 25) {
			        bloodSmear.enabled = true;
			        notEnoughGold.enabled = true;
			    }
			    
			    // The unveiled flag is saved only here, after the fade, so an interrupted reveal
			    // plays again on the next Start.
			    if (unveiledMap == "Burning Sands") {
			        (FindObjectOfType(typeof(TableCamera)) as TableCamera).orbParticles[0].particleEmitter.emit = true;
			        SaveState.UnveiledBurningSands = true;
			    }
			    if (unveiledMap == "Frost Wind Pass") {
			        (FindObjectOfType(typeof(TableCamera)) as TableCamera).orbParticles[2].particleEmitter.emit = true;
			        SaveState.UnveiledFrostWind = true;
			    }
			    if (unveiledMap == "Titan Spine") {
			        (FindObjectOfType(typeof(TableCamera)) as TableCamera).orbParticles[3].particleEmitter.emit = true;
			        SaveState.UnveiledTitanSpine = true;
			    }
			}
		}
	
	}
	
	public void BeginReveal() {
		// Does nothing unless Start found a map to reveal.
		if (revealing) {
		    fadeStartTime = Time.time;
	        TableSounds.s.audio.PlayOneShot(TableSounds.s.mapReveal);
	    }
	}
	
	public void PopupYesButton() {
	
	    // With too little gold only a sound plays, and the popup stays open.
	    if (SaveState.Gold < 25) {
		    TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentNotEnoughGold);
		    return;
		}
		SaveState.Gold -= 25;
		
	    if (unveiledMap == "Burning Sands") {
	        burningSands.instantEntry = true;
	        burningSands.AreaButtonPressed();
	        
	        revealPopupText.transform.parent.gameObject.SetActiveRecursively(false);
	    } else if (unveiledMap == "Frost Wind Pass") {
	        frostWind.instantEntry = true;
	        frostWind.AreaButtonPressed();
	        
	        revealPopupText.transform.parent.gameObject.SetActiveRecursively(false);
	    } else if (unveiledMap == "Titan Spine") {
	        titanSpine.instantEntry = true;
	        titanSpine.AreaButtonPressed();
	        
	        revealPopupText.transform.parent.gameObject.SetActiveRecursively(false);
	    }
	    
	    
	}
	
	public void PopupNoButton() {
	    // Hands UI input back to the table camera that Start redirected away from.
	    UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
	    revealPopupText.transform.parent.gameObject.SetActiveRecursively(false);
        TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	public void ResetCampaign() {
		// Leaves only the first-stage flat material. Save flags are not changed.
		renderer.materials = new Material[1]{reveal1Flat};
	}
}
