/*
 * Runs the hero through a wave-based fight. Awake finds or spawns the hero, hands its transform to
 * the scrolling and enemy managers, and normalizes every move's curves. Tick, a public per-frame
 * method rather than a Unity message, walks the hero according to WaveManager's state and starts
 * the next queued move when the active enemy comes within that move's start distance. A move plays
 * its actions in order through StartAction and UpdateAction, which set the animation, a
 * slow-motion time scale, forward speed and camera lerps. Death plays a random death clip, and
 * resurrection plays the same clip backwards.
 */
using System;
using UnityEngine;

public class HeroController : MonoBehaviour {
	// !! If you change the class name, serialized properties named after the old class will be lost or need to be changed in the .unity files.

	// !! There's a bunch of these that are set in the editor.

	Transform heroSpawnPoint;

	public WaveManager waveManager;

	public ScrollingManager scrollingManager;
	public MainSceneCamera mainSceneCamera;
	public EnemyManager enemyManager;
	public Animation hero;
	public Transform heroRoot;
	public HeroMove[] moveList;
	public float defaultWalkSpeed;
	public float betweenWavesWalkSpeed;
	/// <summary>
	/// True while a move's actions run; in that state Tick skips walking, the arrow state and enemy
	/// checks.
	/// </summary>
	[NonSerialized] public bool isDoingMove = false;
	int currentMove = 0;
	int currentAction = 0;
	float moveStartTime;
	float actionStartTime;
	bool actionStarted = false;
	bool isGlyphing = false;
	/// <summary>
	/// A clip suffix from 1 to 4 chosen in PlayDeathAnimation, which PlayResurrectAnimation and
	/// Tick's resurrection branch reuse.
	/// </summary>
	int lastDeathAnimation;
	bool headStartDragonDone = false;
	bool heroCaughtup = false;
	/// <summary>
	/// X position the hero must walk up to after MoveHeroAfterDragon; Tick compares against it.
	/// </summary>
	float newStartSpot = 0;
	/// <summary>
	/// Base time for the glyphTimeOffsets checked in HandleMultiGlpyhTriggers.
	/// </summary>
	[NonSerialized] public float comboEnemiesInitializedTime = 0;

	public float DistanceTravelled {
		get {
			// Clamped at 0, so a hero standing behind the spawn point, as after HeadStartPosition,
			// counts as having travelled nothing.
			return Mathf.Max(0, Hero.hero.transform.position.x - heroSpawnPoint.position.x);
		}
	}

	void Awake() {

		scrollingManager = FindObjectOfType(typeof(ScrollingManager)) as ScrollingManager;
		mainSceneCamera = FindObjectOfType(typeof(MainSceneCamera)) as MainSceneCamera;

		// The spawn point comes from the ScrollingManager, so one must exist in the scene before
		// this runs.
		heroSpawnPoint = scrollingManager.heroSpawnPoint;
	
		// Three cases: a hero assigned in the editor is only initialized; with no Hero.hero the
		// prefab is spawned at the spawn point; otherwise the existing hero is reused and moved to
		// the spawn point.
		if (!hero) {

			if(!Hero.hero)
			{
				hero = ((GameObject)Instantiate(Resources.Load("Characters/Hero/HeroPrefab3", typeof(GameObject)), heroSpawnPoint.position, heroSpawnPoint.rotation)).animation;
				hero.GetComponent<Hero>().Init();
				heroRoot = hero.GetComponent<Hero>().heroRoot;
			}
			else
			{
				hero = Hero.hero.animation;
				heroRoot = Hero.hero.heroRoot;
				hero.transform.position = heroSpawnPoint.position;
				hero.transform.rotation = heroSpawnPoint.rotation;
			}
			
				
		} else {
			hero.GetComponent<Hero>().Init();
		}
		
		Hero.hero.DeleteUnusedMeshes();
		System.GC.Collect();
		
		scrollingManager.heroRoot = heroRoot;
		scrollingManager.heroTransform = hero.transform;
		enemyManager.heroTransform = hero.transform;

		foreach (HeroMove hm in moveList) {
			foreach (HeroMove.HeroAction ha in hm.actions) {

				// A slow-motion curve with fewer than 4 keys becomes a flat curve of value 1,
				// meaning normal time throughout the action.
				if (ha.curve.keys.Length < 4) {
					Keyframe[] keys = new Keyframe[2];
					keys[0].value = 1;
					keys[0].time = 0;
					keys[1].value = 1;
					keys[1].time = 1;
					ha.curve.keys = keys;

				}

				// A new AnimationCurve has no keys, so this always gets the flat curve;
				// StartAction rebuilds it from curve through DampenSlomoCurve.
				ha.dampenedCurve = new AnimationCurve();

				if (ha.dampenedCurve.keys.Length < 4) {
					Keyframe[] keys = new Keyframe[2];
					keys[0].value = 1;
					keys[0].time = 0;
					keys[1].value = 1;
					keys[1].time = 1;
					ha.dampenedCurve.keys = keys;

				}

				// Rescales key times so the last key sits at time 1 and turns values into rounded
				// percentages; times 0, 0.5, 2 with value 0.013 become times 0, 0.25, 1 with value
				// 1. HandleCameraActions relies on this, since it compares key times with the
				// fraction of the action that has elapsed.
				if (ha.cameraPointsCurve.keys.Length > 1) {
					Keyframe[] keys = new Keyframe[ha.cameraPointsCurve.keys.Length];
					keys = ha.cameraPointsCurve.keys;
					float curveBaseTime = keys[keys.Length - 1].time;
					for (int i = 0; i < keys.Length; i++) {
						keys[i].time = keys[i].time / curveBaseTime;
						keys[i].value = keys[i].value * 100;
						keys[i].value = Mathf.RoundToInt(keys[i].value);
					}
					ha.cameraPointsCurve.keys = keys;
				}
			}


		}
		// A compound move's actions are replaced by the actions of each move listed in
		// compoundActions, in listed order; entries {2, 5} holding 1 and 3 actions give 4. The
		// HeroAction objects are shared rather than copied, and a listed move that is itself
		// compound and comes earlier in moveList has already been expanded.
		foreach (HeroMove hm in moveList) {
			if (hm.compoundActions.Length > 0) {
				System.Collections.Generic.List<HeroMove.HeroAction> actions = new System.Collections.Generic.List<HeroMove.HeroAction>() ;
				foreach (int i in hm.compoundActions) {
					for (int j = 0; j < moveList[i].actions.Length; j++) {
						actions.Add(moveList[i].actions[j]);
					}
				}
				hm.actions = new HeroMove.HeroAction[actions.Count];
				for (int i = 0; i < actions.Count; i++) {
					hm.actions[i] = actions[i]; 
				}	
			}

		}
	}
	
	// Use this for initialization
	void Start () {
		hero.Play("walk");
		Hero.hero.altAnimation.Play("walk");
		// Every clip except landing, stepThrust and leap plays at 1.25 speed, on both the main and
		// the alt Animation.
		foreach (AnimationState asa in hero) {
			if (asa.name == "landing" || asa.name == "stepThrust" || asa.name == "leap") {

			} else {
				asa.speed = 1.25f;
			}
		}
		foreach (AnimationState asa in Hero.hero.altAnimation) {
			if (asa.name == "landing" || asa.name == "stepThrust" || asa.name == "leap") {
			} else {
				asa.speed = 1.25f;
			}
		}
		foreach (HeroMove hm in moveList) {
			// With no delay, InitializeMove starts the first action on the same frame.
			hm.startDelay = 0;
		}

		hero.GetComponent<Hero>().DamageUsedEquipment();
		
		InitSpawnPoint();
	}
	
	public void Tick () {
		// G swaps between time scales 1 and 8 only when the scale is exactly one of them, so it
		// does nothing during slow motion.
		if(Input.GetKeyDown(KeyCode.G)) {
			if (Time.timeScale == 8) {
				Time.timeScale = 1;
			} else if (Time.timeScale == 1) {
				Time.timeScale = 8;
			}
		}
		
		// The death clip plays backwards here, so once its normalized time falls below 0.2 the
		// hero goes back to combat walking; the early return skips all other handling, including
		// the blob shadow fix, for that frame.
		if(waveManager.waveState == WaveManager.WaveState.HeroResurrection) {
			if (Hero.hero.altAnimation["death" + lastDeathAnimation].normalizedTime < 0.2f) {
				hero.CrossFade("battleWalk1");
				Hero.hero.altAnimation.CrossFade("battleWalk1");
				waveManager.waveState = WaveManager.WaveState.Combat;
				waveManager.lastBroSpawnTime = Time.time;
			}
			if (Hero.hero.altAnimation["death" + lastDeathAnimation].normalizedTime < 0.2f) {
				hero.CrossFade("battleWalk1");
				Hero.hero.altAnimation.CrossFade("battleWalk1");
				waveManager.waveState = WaveManager.WaveState.Combat;
				waveManager.lastBroSpawnTime = Time.time;
			}
			return;
		}
		
		if (enemyManager.inComboMode) {
			HandleMultiGlpyhTriggers();
		}
		
		// Until startDelay has passed the hero keeps walking at default speed; after that the
		// first action starts, and from then on UpdateAction runs each frame.
		if(isDoingMove) {
			if(actionStarted) {
				UpdateAction();
			} else {
				if(Time.time - moveStartTime > moveList[currentMove].startDelay) {
					StartAction();
				}
				else {
					hero.transform.Translate(defaultWalkSpeed * Time.deltaTime, 0, 0);
					if (!Hero.hero.footsteps.isPlaying) {
					Hero.hero.footsteps.Play();
				}
				}
				
			}
		} else if (arrowBlockState != ArrowBlockState.None) {
			HandleArrowMode();
		} else {
			
			// Before the dragon is done the hero only walks; afterwards the camera also recenters
			// and footsteps play. After MoveHeroAfterDragon(50) the hero starts at 47, and
			// HeroUpToCameraAfterDragon is called once when x reaches 49.8.
			if (waveManager.waveState == WaveManager.WaveState.HeadStart) {
				if (headStartDragonDone) {
					mainSceneCamera.MoveTowardsOrigin();
					hero.transform.Translate(defaultWalkSpeed * Time.deltaTime, 0, 0);
					if (!Hero.hero.footsteps.isPlaying) {
						Hero.hero.footsteps.Play();
				}
					if (!heroCaughtup) {
						
						if ((newStartSpot - hero.transform.position.x) <= 0.2f) {
							heroCaughtup = true;
							waveManager.HeroUpToCameraAfterDragon();
						}
						
					}
				} else {
					hero.transform.Translate(defaultWalkSpeed * Time.deltaTime, 0, 0);
				}
					
			} else if (waveManager.waveState == WaveManager.WaveState.Combat) {
				mainSceneCamera.MoveTowardsOrigin();
				hero.transform.Translate(defaultWalkSpeed * Time.deltaTime, 0, 0);
				if (!Hero.hero.footsteps.isPlaying) {
					Hero.hero.footsteps.Play();
				}
			}
			
			// A separate check rather than part of the chain above, using the slower or faster
			// between-waves speed.
			if (waveManager.waveState == WaveManager.WaveState.BetweenWaves) {
				hero.transform.Translate(betweenWavesWalkSpeed * Time.deltaTime, 0, 0);
				if (!Hero.hero.footsteps.isPlaying) {
					Hero.hero.footsteps.Play();
				}
			}
			
			if (enemyManager.ActiveEnemy && !enemyManager.inComboMode) {
				Transform enemyTransform = enemyManager.ActiveEnemy.transform;
				// Requires a non-empty moveQueue. When the enemy is nearer than the queued move's
				// start distance it is snapped to exactly that distance, so each move starts from
				// the same spacing: with a distance of 3 and the hero at 10, an enemy at 12.5 is
				// moved to 13.
				if (enemyTransform.position.x - hero.transform.position.x < moveList[waveManager.moveQueue.Peek().heroMoveId].distanceFromEnemyAtStart) {
					enemyTransform.position = new Vector3(hero.transform.position.x + moveList[waveManager.moveQueue.Peek().heroMoveId].distanceFromEnemyAtStart,enemyTransform.position.y, enemyTransform.position.z);
					InitializeMove(waveManager.NextMove);
					waveManager.Dequeue();
					waveManager.EnableGlyph(false);
					if (Hero.hero.footsteps.isPlaying) {
						Hero.hero.footsteps.Stop();
					}
				}
			}
			else if (enemyManager.inComboMode && enemyManager.comboAttackStarted) {
				// Starts the next combo move the same way InitializeMove does, but without
				// starting an enemy action.
				actionStarted = false;
				currentMove = waveManager.NextComboMove;
				waveManager.comboMoveQueue.Dequeue();
				currentAction = 0;
				isDoingMove = true;
				isGlyphing = false;
				if(moveList[currentMove].startDelay == 0) {
					StartAction();
				}
				moveStartTime = Time.time;
			}
			
		}
		Hero.hero.CorrectBlobShadow();
	}
	
	/// <summary>
	/// Needs an active enemy, whose own action is started at the same time.
	/// </summary>
	void InitializeMove(int moveId) {
		actionStarted = false;
		currentMove = moveId;
		currentAction = 0;
		isDoingMove = true;
		isGlyphing = false;
		if(moveList[currentMove].startDelay == 0) {
			StartAction();
		}
		moveStartTime = Time.time;
		
		enemyManager.ActiveEnemy.moveStartTime = Time.time;
		enemyManager.ActiveEnemy.StartAction();
		
		lastCameraActionHandled = -1;
	}
	
	/// <summary>
	/// Places the hero 3 units behind pos; Tick's head start branch then walks him up to it.
	/// </summary>
	public void MoveHeroAfterDragon(float pos) {
		Vector3 newHeroPos = hero.transform.position;
		newHeroPos.x = pos - 3;
		hero.transform.position = newHeroPos; 
		headStartDragonDone = true;
		newStartSpot = pos;
	}
	
	void StartAction() {
		actionStarted = true;
		actionStartTime = Time.time;
		
		if (GetAction().snapForwardAtStart) {
			// Moves the transform to the animated root's x so the new clip starts where the
			// previous one ended.
			hero.transform.Translate(heroRoot.position.x - hero.transform.position.x, 0, 0);
		}
		
		// -1 marks a length still to be taken from the clip: 0.8 of the clip length, or the full
		// length for stepThrust and leap, so a 1.5 s clip gives 1.2. The value is stored in the
		// action, which compound moves may share.
		if (GetAction().length == -1) {
			GetAction().length = hero[GetAction().animationName].length * (GetAction().animationName != "stepThrust" && GetAction().animationName != "leap" ? 0.8f : 1.0f);
		}
		if (GetAction().crossFade) {
			hero.CrossFade(GetAction().animationName);
			Hero.hero.altAnimation.CrossFade(GetAction().animationName);
		} else {
			hero.Play(GetAction().animationName);
			Hero.hero.altAnimation.Play(GetAction().animationName);
		}
		
		scrollingManager.focalPoint = GetAction().focalPoint;
		
		// Rebuilt at every action start because the damping comes from the current wave.
		DampenSlomoCurve(waveManager.CurrentWave.slomoDampen);
		
	}
	
	void UpdateAction() {
		
		HandleCameraActions();
		
		// Time.time is scaled, so length is measured in game time and slow motion stretches the
		// action in real time.
		float relativeTime = (Time.time - actionStartTime) / GetAction().length;

		if (relativeTime > 8f ) relativeTime = 8f;
		
		
		
		if (!waveManager.tookDamageThisTurn) {
			// The dampened curve sets the time scale, clamped to 0 to 100; after damage this turn
			// the action runs at a fixed 5.
			Time.timeScale = Mathf.Clamp(GetAction().dampenedCurve.Evaluate(relativeTime), 0, 100);
		} else {
			Time.timeScale = 5f;
		}
		
		hero.transform.Translate(GetAction().translateSpeed * Time.deltaTime, 0, 0);
		
		if((Time.time - actionStartTime) > GetAction().length) {
			// After the last action, time, animation, camera focus and target are reset; combo
			// mode ends only once no combo moves remain queued.
			if (currentAction + 1 == moveList[currentMove].actions.Length) {
						
						
						Time.timeScale = 1;
						hero.CrossFade("battleWalk1");
						Hero.hero.altAnimation.CrossFade("battleWalk1");
						scrollingManager.focalPoint = ScrollingManager.FocalPoint.HeroTransform;
						mainSceneCamera.SetCameraTarget(1f, 0);
						isDoingMove = false;
				if (waveManager.comboMoveQueue.Count == 0) {
					enemyManager.inComboMode = false;	
					waveManager.comboMode = false;
				}
				
			} else {
				currentAction++;
				StartAction();
			}
		}
	}
	
	public enum ArrowBlockState {
		None,
		WaitingForSwipe,
		WaitingForArrows,
		BreakArrows
	}
	
	[NonSerialized] public ArrowBlockState arrowBlockState = ArrowBlockState.None;
	
	void HandleArrowMode() {
		// F skips the swipe wait directly.
		if (arrowBlockState == ArrowBlockState.WaitingForSwipe && Input.GetKeyDown(KeyCode.F)) {
			arrowBlockState = ArrowBlockState.WaitingForArrows;
		}

		// The stance crossfade repeats each frame until a correct swipe starts the low arrow
		// clips; the other arrow states do nothing here.
		if (arrowBlockState == ArrowBlockState.WaitingForSwipe) {
						hero.CrossFade("fightingStance");
			Hero.hero.altAnimation.CrossFade("fightingStance");
					if (waveManager.swipeState == WaveManager.SwipeState.Correct) {
							arrowBlockState = ArrowBlockState.WaitingForArrows;
							hero.CrossFade("lowArrow1");
							Hero.hero.altAnimation.CrossFade("lowArrow1");
							hero.CrossFadeQueued("lowArrow2", 0.05f, QueueMode.PlayNow);
							Hero.hero.altAnimation.CrossFadeQueued("lowArrow2", 0.05f, QueueMode.PlayNow);
					}
		}
	}
	
	[NonSerialized] public int lastMultiGlyphActionHandled = -1;
	void HandleMultiGlpyhTriggers() {
		WaveManagerMove currentMove = waveManager.comboMoves[waveManager.CurrentComboMove];
		// The counter holds the index of the last glyph fired, and once it reaches the last offset
		// nothing more happens.
		if (lastMultiGlyphActionHandled == currentMove.glyphTimeOffsets.Length - 1) return;
		NewGlyphAnimator glyphAnimator = NewGlyphAnimator.glyphAnimator;
		// At most one glyph fires per frame, each also bringing in one queued combo enemy; with
		// offsets {0.5, 1.2} the glyphs fire 0.6 s and 1.3 s after initialization, then stop.
		if (Time.time - comboEnemiesInitializedTime > currentMove.glyphTimeOffsets[lastMultiGlyphActionHandled + 1]) {
			lastMultiGlyphActionHandled++;
			if (enemyManager.inComboMode) {
				Enemy.comboEnemyQueue.Peek().InitializeComboBackgroundEnemy();
				Enemy.comboEnemyQueue.Dequeue();
			}
			glyphAnimator.ActivateGlyph();
		}
	}
	
	int lastCameraActionHandled = -1;
	void HandleCameraActions() {

		// The camera goes back toward its origin instead of following the curve when the curve has
		// fewer than 2 keys, after damage, or in combo mode.
		if (GetAction().cameraPointsCurve.keys.Length < 2 || waveManager.tookDamageThisTurn || enemyManager.inComboMode) {
			mainSceneCamera.MoveTowardsOrigin();
			return;
		}
		
		
		Keyframe[] keys = GetAction().cameraPointsCurve.keys;

		float relativeTime = (Time.time - actionStartTime) / GetAction().length;
		
		int cameraStartKey = 0;
		int cameraEndKey = keys.Length - 1;
		
		// Picks the last key whose time the elapsed fraction has passed, then lerps toward the
		// next key over that segment. With keys at 0, 0.25, 1 valued 1, 2, 3 and a fraction of
		// 0.5, this calls CameraLerp(2, 3, 0.333).
		for (int i = 0; i < keys.Length; i++) {
			if (relativeTime > keys[i].time) {
				cameraStartKey = i;
			}
			
		}
		if (cameraStartKey == keys.Length - 1) {
			cameraEndKey = cameraStartKey;
		} else {
			cameraEndKey = cameraStartKey + 1;
		}
		relativeTime -= keys[cameraStartKey].time;
		float moveLength = keys[cameraEndKey].time - GetAction().cameraPointsCurve[cameraStartKey].time;
		
		relativeTime /= moveLength;
		mainSceneCamera.CameraLerp(Mathf.RoundToInt(keys[cameraStartKey].value), Mathf.RoundToInt(keys[cameraEndKey].value), relativeTime);
		
	}

	HeroMove.HeroAction GetAction() {
		return moveList[currentMove].actions[currentAction];
	}
	
	void DampenSlomoCurve(float dampAmount) {

		// Combo mode raises the damping to at least 1, which flattens the slow motion.
		if (enemyManager.inComboMode && dampAmount < 1) {
			dampAmount = 1;
		}
		
		GetAction().dampenedCurve = new AnimationCurve();
						
		// AnimationCurve.keys returns a copy, so the source curve stays unchanged. Values of 1 or
		// more are left alone; a value v becomes 1 - (1 - v)(1 - d), so 0 keeps v, 1 gives 1, and
		// v 0.2 with d 0.5 gives 0.6.
		Keyframe[] keys = GetAction().curve.keys;
		for (int i = 0; i < keys.Length; i++) {
			if (keys[i].value >= 1) continue;
			
			float dampenAmount = 1 - keys[i].value;
			dampenAmount *= 1 - dampAmount;
			keys[i].value = 1 - dampenAmount;
		}
		
		
		GetAction().dampenedCurve.keys = keys;
	}
	
	public void PlayDeathAnimation() {
		isDoingMove = false;
		
		// The integer Range excludes its upper bound, giving 1 to 4.
		lastDeathAnimation = UnityEngine.Random.Range(1, 5);
		// The speed goes back to 1 because resurrection sets it to -1.
		hero.animation["death" + lastDeathAnimation].speed = 1;
		Hero.hero.altAnimation["death" + lastDeathAnimation].speed = 1;
		hero.Play("death" + lastDeathAnimation);
		Hero.hero.altAnimation.Play("death" + lastDeathAnimation);
		
		hero.transform.Translate(heroRoot.position.x - hero.transform.position.x, 0, 0);
	}
	
	public void PlayResurrectAnimation() {
		// Plays the same death clip backwards from its end; Tick watches it run down to 0.2.
		hero.animation["death" + lastDeathAnimation].speed = -1;
		hero.Play("death" + lastDeathAnimation);
		hero.animation["death" + lastDeathAnimation].normalizedTime = 1;
		Hero.hero.altAnimation["death" + lastDeathAnimation].speed = -1;
		Hero.hero.altAnimation.CrossFade("death" + lastDeathAnimation);
		Hero.hero.altAnimation["death" + lastDeathAnimation].normalizedTime = 1;
	}
	
	/// <summary>
	/// Indices set in the inspector; an out-of-range value leaves moveList unchanged and makes the
	/// name getters return "NOMOVE".
	/// </summary>
	public int moveToDelete = 0;
	public int moveToCopy = 0;
	
	public void EditorDeleteMove() {
		if (moveList.Length <= moveToDelete) return;
		if (moveToDelete < 0) return;
		string moveName = moveList[moveToDelete].moveName;
		
		System.Collections.Generic.List<HeroMove> newMoves = new System.Collections.Generic.List<HeroMove>();
		
		foreach (HeroMove move in moveList) {
			newMoves.Add(move);
		}
		
		// Later moves shift down one index, so indices held elsewhere, such as compoundActions or
		// heroMoveId, then point to the next move.
		newMoves.Remove(moveList[moveToDelete]);
		
		moveList = new HeroMove[newMoves.Count];
		for (int i = 0; i < newMoves.Count; i++) {
			moveList[i] = newMoves[i];
		}					
		
	}
	
	public void EditorCopyMove() {
		if (moveList.Length <= moveToCopy) return;
		if (moveToCopy < 0) return;
		string moveName = moveList[moveToCopy].moveName;
		
		System.Collections.Generic.List<HeroMove> newMoves = new System.Collections.Generic.List<HeroMove>();
		
		foreach (HeroMove move in moveList) {
			newMoves.Add(move);
		}
		
		// The copy is appended at the end, so existing indices stay valid.
		newMoves.Add(moveList[moveToCopy].Copy());
		
		moveList = new HeroMove[newMoves.Count];
		for (int i = 0; i < newMoves.Count; i++) {
			moveList[i] = newMoves[i];
		}					
		
	}
	
	public string EditorGetMoveName() {
		if (moveList.Length <= moveToDelete) return "NOMOVE";
		if (moveToDelete < 0) return "NOMOVE";
		
		return moveList[moveToDelete].moveName;
	}
	public string EditorGetCopyMoveName() {
		if (moveList.Length <= moveToCopy) return "NOMOVE";
		if (moveToCopy < 0) return "NOMOVE";
		
		return moveList[moveToCopy].moveName;
	}
	
	public void InitSpawnPoint() {
		// Needs a scene object named "Beasts" that carries a Dragon.
		Dragon dragon = GameObject.Find("Beasts").GetComponent<Dragon>();
		
		dragon.SetSpawn(hero.transform.position.x);
	}
	
	public void HeadStartPosition() {
		// Puts the hero 10 units behind the spawn point.
		Vector3 newPos = heroSpawnPoint.transform.position;
		newPos.x -= 10; 
		hero.transform.position = newPos;
	}
	
	
}
