/*
 * Runs the end-of-run score screen. On load it scales the music by the saved volume, fills in the
 * final statistics and player name, and removes the statue when it cannot be used. Each frame it
 * may spawn a lightning bolt after a random gap, and it fades the music once a choice is made. The
 * three choice buttons share one guard flag that is never reset, so only the first press takes
 * effect. Each button sends a named event to the PlayMaker state machine on this object.
 */
using UnityEngine;

public class ScoreScreen : MonoBehaviour {

	public static bool gotResurrectStatueFromCrow = false;
	public static bool usedBoughtResurrectionStatue = false;
	
	public GameObject[] lightningBolts;
	public GameObject gargoyleStatue;
	public Transform lightningSpawnPoint;
	private float lastLightningStrikeTime = 0;
	public float lightningGapLow = 0.3f;
	public float lightningGapHigh = 2.5f;
	private float lightningStrikeGap = 0;
	
	public SpriteText playerName;
	public SpriteText secondsAlive;
	public SpriteText score;
	public SpriteText enemiesDefeated;
	public SpriteText goldLooted;
	
	private float audioFadeTime = 0;
	
	public static bool newHighScore = false;
	public Renderer highScoreText;

	// ------------------- unity stuff

	private float musicVolume;
	
	void Awake () {
		musicVolume = SaveState.MusicVolume;
		audio.volume *= musicVolume;
		
		if (UIManager.instance) {
			UIManager.instance.uiCameras[1].camera = camera;
		}		
		
		// The statue is removed when none are saved or one was already used. The static flag set
		// by GargoyleButton carries that over to the next visit of this screen.
		if (SaveState.Statues == 0 || usedBoughtResurrectionStatue) {
			Destroy (gargoyleStatue);
		}

		FlurryBinding.logEvent ("Death Screen", true);
		highScoreText.enabled = newHighScore;
		
		P31Prefs.SetInt ("FirstPlay", 0);
		
		lastLightningStrikeTime = Time.time;
		lightningStrikeGap = Random.Range(lightningGapLow, lightningGapHigh);
	}
	
	void Start () {
		playerName.Text = InfGameCenter.gameCenterName;

		if (GameCenterBinding.isPlayerAuthenticated()) {
			playerName.Text = GameCenterBinding.playerAlias ();
		}
		secondsAlive.Text = WaveManager.SecondsToTime((int)StatisticsManager.aliveForSeconds);
		score.Text = StatisticsManager.score.ToString();
		enemiesDefeated.Text = StatisticsManager.enemiesDefeated.ToString();
		goldLooted.Text = StatisticsManager.goldLooted.ToString();
	}
	
	void Update () {
		if (Time.time - lastLightningStrikeTime > lightningStrikeGap) {
			
			GameObject newBolt =
				Instantiate(
					lightningBolts[Random.Range(0,lightningBolts.Length)],
					Vector3.zero,
					Quaternion.identity
				)  as GameObject;
			newBolt.transform.parent = lightningSpawnPoint;
			newBolt.transform.localPosition = new Vector3(Random.Range(-3f,3f),0,0);
			newBolt.transform.localRotation = Quaternion.identity;
			newBolt.transform.localScale = Vector3.one*0.3f;
			
			lastLightningStrikeTime = Time.time;
			// A new gap is drawn after each strike, so strikes come between lightningGapLow and
			// lightningGapHigh seconds apart.
			lightningStrikeGap = Random.Range(lightningGapLow, lightningGapHigh);
		}
		
		if (audio && audioFadeTime != 0) {
			// Fades linearly from full music volume to zero over 1.9 seconds of real time, so time
			// scale does not affect it. For example, 0.95 s after a press at volume 0.8 it is 0.5
			// × 0.8 = 0.4.
			audio.volume = (1 - (Time.realtimeSinceStartup - audioFadeTime) / 1.9f) * musicVolume;
		}
		
	}
	
	// ------------------- gui stuff

	private bool pressed3dButton = false;
	
	public void ShieldButton () {
		if (pressed3dButton) return;
		
		pressed3dButton = true;
		GetComponent<PlayMakerFSM>().SendEvent("Shield");
		FlurryBinding.endTimedEvent("Death Screen");
		audioFadeTime = Time.realtimeSinceStartup;
		gotResurrectStatueFromCrow = false;
		usedBoughtResurrectionStatue = false;
	}
	
	public void SwordButton () {
		if (pressed3dButton) return;
		
		pressed3dButton = true;
		GetComponent<PlayMakerFSM>().SendEvent("Sword");
		FlurryBinding.endTimedEvent("Death Screen");
		audioFadeTime = Time.realtimeSinceStartup;
		gotResurrectStatueFromCrow = false;
		usedBoughtResurrectionStatue = false;
		
		Destroy (Hero.hero.gameObject);
		
		InfGameCenter.i.ABackForMore();
	}
	
	public static bool resurrectStatueActive = false;
	
	public void GargoyleButton () {
		if (pressed3dButton) return;
		
		pressed3dButton = true;
		
		if (UIManager.instance) {
			MainSceneCamera sceneCamera = FindObjectOfType(typeof(MainSceneCamera)) as MainSceneCamera;
			UIManager.instance.uiCameras[1].camera = sceneCamera.camera;			
		}
		
		GetComponent<PlayMakerFSM>().SendEvent("Gargoyle");
		FlurryBinding.endTimedEvent("Death Screen");
		audioFadeTime = Time.realtimeSinceStartup;
		
		// Spends one saved statue. The usedBoughtResurrectionStatue flag then keeps the statue
		// hidden on later visits until a Shield or Sword press clears it.
		SaveState.Statues--;
		usedBoughtResurrectionStatue = true;
	}
	
	public static string levelToReturnTo = null;
	
	public void RestartLevel () {
		
		// Night mode flips on every restart before the load screen sends the game back to
		// levelToReturnTo.
		QuestManager.nightMode = !QuestManager.nightMode;

		LoadScreen.sceneToLoad = levelToReturnTo;
		
		Application.LoadLevel("LoadScreen_Static");
	}
	
	//------ Table options
	
	public void ReturnToTable () {
		LoadScreen.sceneToLoad = "BrokenTable";
		Application.LoadLevel("LoadScreen_Static");
	}
}
