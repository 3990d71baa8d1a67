/*
 * Runs one battle as a per-frame state machine over WaveState: an intro landing drop or a dragon
 * head start, combat in which enemies and swipe glyphs are spawned at paced intervals, timed arrow
 * hails, a stats screen between waves, and hero death or resurrection. Update advances the current
 * state, ticks the enemy and hero controllers, and then judges any single glyph on show against
 * currentSwipeType. Spawning pushes WaveManagerMove copies onto moveQueue or comboMoveQueue and
 * asks EnemyManager for matching enemies, while NextMove, NextComboMove, NextEnemyMultiMove and
 * Dequeue expose the queue heads. Hits go through TakeDamage, which updates the life meter and, at
 * zero health, runs the death bookkeeping; ResurrectHero and AddLife restore health. Pacing rests
 * on shared timestamps such as lastBroSpawnTime, arrowStartTime and waveEndingTime, compared
 * against Time.time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour {
    /// <summary>
    /// Time of the latest spawn. Combat spacing, the glyph timing bands in GetGlyphState and the
    /// arrow-hail exit all measure from it, and that exit back-dates it by 2 seconds so the next
    /// spawn comes sooner.
    /// </summary>
    [NonSerialized] public float lastBroSpawnTime;
    [System.Serializable]
    public class GlyphResultStrings {
        public String[] immediateSwipe;
        public String[] normalSwipe;
        public String[] greatSwipe;
        public String[] lastMinuteSwipe;
        public String[] incorrectSwipe;
        public String[] didntSwipe;
        public String[] killedByArrows;
    }
    public GlyphResultStrings glyphResultStrings = new GlyphResultStrings();
    /// <summary>
    /// Any value other than -1 makes Start enter PreviewMode, which spawns moves[previewMove]
    /// instead of running the normal wave flow, and it forces the glyph check to Early so that
    /// swipes are not judged.
    /// </summary>
    public int previewMove = -1;
    /// <summary>
    /// Any value other than -1 forces every Combat spawn into combo mode and replaces the random
    /// pick with comboMoves at this index.
    /// </summary>
    public int comboPreviewMode = -1;
    /// <summary>
    /// In PreviewMode, keeps spawning the preview move every frame instead of dropping to Idle
    /// after one spawn.
    /// </summary>
    public bool previewGlitchMode;
    public bool debugMoveTimer;
    public int currentGlyph;
    /// <summary>
    /// True while a single glyph waits for a swipe; the end of Update judges swipes only while this
    /// is set and swipeState is Idle.
    /// </summary>
    [NonSerialized] public bool isShowingGlyph;
    [NonSerialized] public bool isShowingMultiGlyph;
    private float multiGlyphStartTime;
    public SpriteText glyphResults;
    /// <summary>
    /// Real-time stamp of the last feedback text; Update clears glyphResults once it is more than 2
    /// seconds old.
    /// </summary>
    private float lastGlyphResultsChangeTime;
    /// <summary>
    /// Countdown step captured when the stats screen opens; BetweenWaves starts flashing the
    /// continue prompt once the live step drops below it.
    /// </summary>
    private int lastTapToContinueFlash;
    public enum WaveState { StartOfGame, Combat, ArrowHail, HeroDeath, BetweenWaves, PreviewMode, Idle, HeroResurrection, HeadStart };
    public enum SwipeState { Idle, Fail, Perfect, Great, Good, Early, Correct };
    private int dudesKilled;
    private int waveNumber;
    private float waveStartTime;
    private float waveTimeRemaining;
    private float waveEndingTime;
    private float lastArrowHailTime;
    private float arrowStartTime;
    private bool arrowsLaunched;
    private bool secondArrowsLaunched;
    private bool breakingArrows;
    private int brosSpawned;
    public AudioClip arrowsWarningHorn;
    public AudioClip arrowBreakSound;
    public AudioClip arrowSound;
    public GameObject arrowsPrefab;
    public GameObject shieldArrowPrefab;
    [NonSerialized] public bool tookDamageThisTurn;
    public Vector3[] shieldArrowOffsets;
    
    
    public SpriteText waveText;
    public PlayMakerFSM highScoreStamp;
    public AudioClip highScoreSound;
    private bool beatHighScore;
    public RageBall rageBall;
    public GameObject[] bloodSplatters;
    public GameObject bloodSmear;
    public GameObject[] lightningBolts;
    public SpriteText mapNameText;
    public SpriteText countdownText;
    public SpriteText goldText;
    public SpriteText initialQuestList;
    private float fadeInitialQuestListTime;
    public Renderer[] lifeMeters;
    public Renderer lifeMeterAnkh;
    public ParticleEmitter lifeMeterShatter;
    public AudioClip shatterSound;
    public Camera hudCamera;
    public GameObject tutorialPopup;
    public HeroController heroController;
    [NonSerialized]
    public bool revivedThisRound;
    /// <summary>
    /// 0 means dead and makes TakeDamage do nothing, and -1 makes TakeDamage only shake the camera.
    /// Awake resets it to heroHealthAtStart.
    /// </summary>
    public int heroHealth = 1;
    private int heroHealthAtStart;
    public int bloodRageMeter;
    public Transform shakeMe;
    public SpriteText invadersKilledText;
    public PlayMakerFSM onDeathFsm;
    [NonSerialized]
    public PlayMakerFSM playmakerEffect;
    public EnemyManager enemyManager;

	/// <summary>
	/// Pending single moves, each a copy carrying its own glyph; EnableGlyph and NextMove read the
	/// head with Peek.
	/// </summary>
	public Queue<WaveManagerMove> moveQueue = new Queue<WaveManagerMove>();
	public Queue<WaveManagerMove> comboMoveQueue = new Queue<WaveManagerMove>();


	
	public WaveManagerMove[] moves;
	public WaveManagerMove[] comboMoves;
	/// <summary>
	/// Index of the previous random pick, used to avoid picking the same index twice in a row. Both
	/// the normal and the combo branch write it, so it holds the last index from either array.
	/// </summary>
	private int lastMove = -1;
    public int moveToDelete = 0;//editor scripting
    public int comboMoveToDelete = 0;//editor scripting
	
	
	/// <summary>
	/// Compared against currentGlyph in GetGlyphState after both are cast to
	/// InputManager.SwipeType; None means no swipe yet.
	/// </summary>
	[NonSerialized] public int currentSwipeType = (int)InputManager.SwipeType.None;
    
    [NonSerialized]
    public SwipeState swipeState;

    public WaveManagerMove.IntroDrop introDropData;

    [NonSerialized]
    public int headStart;
    public WaveState waveState;

    public bool comboMode;

    public MainSceneCamera mainSceneCamera;

    /// <summary>
    /// Keeps waveNumber a valid index into the wave table, so waves past the end reuse the last
    /// entry: with 10 waves, wave 12 reads index 9.
    /// </summary>
    private int ClampedWaveNumber {
		get {
			return Mathf.Clamp(waveNumber,0,WaveData.waveData.waves.Length-1);
		}
	}

    public WaveData.Wave CurrentWave {
        get {
            return WaveData.waveData.waves[ClampedWaveNumber];
        }
    }
    
    
    /// <summary>
    /// Reparents effects onto the hero, wires cameras and FSMs, resets per-run flags and loads
    /// localized feedback phrases before any Update runs.
    /// </summary>
    private void Awake() {
        Hero.hero.equippedWeapon.RageGlow(false);
        
        // The hero root is found through a scene object looked up by its instance name, so
        // renaming that prefab breaks this lookup.
        heroRoot = GameObject.Find("HeroPrefab3(Clone)").GetComponent<Hero>().heroRoot;
        tutorialPopup.SetActive(false);
        LifetimeStats.timeLevelStarted = Time.realtimeSinceStartup;
        // Reparenting with a zero local position makes each effect follow the hero root or hero
        // transform from then on.
        resurrectionPartOne.transform.parent = heroRoot.transform;
        resurrectionPartOne.transform.localPosition = Vector3.zero;
        resurrectionPartTwo.transform.parent = heroRoot.transform;
        resurrectionPartTwo.transform.localPosition = Vector3.zero;
        healthPickup.transform.parent = Hero.hero.transform;
        healthPickup.transform.localPosition = Vector3.zero;
        ragePickup.transform.parent = Hero.hero.transform;
        ragePickup.transform.localPosition = Vector3.zero;
        rageEffect.transform.parent = heroRoot.transform;
        rageEffect.transform.localPosition = Vector3.zero;
        playmakerEffect = GameObject.Find("PlaymakerEffect").GetComponent<PlayMakerFSM>();
        (FindObjectOfType(typeof(BattleMusic)) as BattleMusic).Reset();
        mainSceneCamera = FindObjectOfType(typeof(MainSceneCamera)) as MainSceneCamera;
        shakeMe = mainSceneCamera.transform.parent;

        // Points the second UI camera slot at the main scene camera so that UI input can be routed
        // through the world view.
        hudCamera.GetComponent<UIManager>().uiCameras[1].camera = mainSceneCamera.camera;

        onDeathFsm = mainSceneCamera.GetComponent<PlayMakerFSM>();

        // Detaches the HUD camera so that shaking shakeMe, the main camera's parent, does not move
        // the HUD.
        hudCamera.transform.parent = null;        
        levelLoadFrame = Time.frameCount;
		Hero.hero.animation.Stop();
		Hero.hero.altAnimation.Stop();
        
        
        // Starting health is fixed at 1, so a single TakeDamage call is fatal unless health is -1.
        heroHealthAtStart = 1;
        
        heroHealth = heroHealthAtStart;
        
        // Stored so that Update can turn the elapsed landing time into a 0–1 fraction for the
        // slow-motion and camera curves.
        introDropData.dropAnimLength = Hero.hero.animation["landing"].length;
        
        FlurryBinding.logEvent("Battle", true);

        ScoreScreen.gotResurrectStatueFromCrow = false;
        StatisticsManager.waveManager = this;

        distanceTravelledLastLife = 0;
        // With no saved high score, the flag starts true so that the high-score stamp in Update
        // does not fire on the first run.
        if(SaveState.HighScore == 0) {
            beatHighScore = true;
        }
        if(QuestManager.currentLevel != QuestManager.Quest.QuestLevel.CrowsLanding && QuestManager.currentLevel != QuestManager.Quest.QuestLevel.HavenWoods) {
            InfGameCenter.i.ACallToArms();
        }
        
        // Each localized entry is one comma-separated string; splitting gives the phrase pool the
        // feedback code picks from.
        glyphResultStrings.lastMinuteSwipe = SaveState.txt["swipeTexts"].Split(new char[]{','});
        glyphResultStrings.didntSwipe = SaveState.txt["didntSwipeTexts"].Split(new char[]{','});
        glyphResultStrings.incorrectSwipe = SaveState.txt["missedSwipeTexts"].Split(new char[]{','});
        glyphResultStrings.killedByArrows = SaveState.txt["killedByArrows"].Split(new char[]{','});
        
    }

    

	private void Start() {
        lastBroSpawnTime = Time.time;
		
		if(previewMove != -1) {
			waveState = WaveState.PreviewMode;
		}
        
        // Normalizes the camera curve: times are divided by the last key's time to span 0 to 1,
        // and values are scaled by 100 and rounded to whole camera point indices. Example: keys
        // (0, 0.02), (1.5, 0.5), (3, 1) become (0, 2), (0.5, 50), (1, 100).
        if(introDropData.cameraPointsCurve.keys.Length > 1) {
            Keyframe[] frames = new Keyframe[introDropData.cameraPointsCurve.keys.Length];
            // AnimationCurve.keys hands back a copy, so the edited array has to be assigned back
            // at the end for the changes to take effect.
            frames = introDropData.cameraPointsCurve.keys;
            float maxFrame = frames[frames.Length - 1].time;
            for(int i = 0; i < frames.Length; i++) {
                frames[i].time /= maxFrame;
                frames[i].value *= 100;
                frames[i].value = Mathf.RoundToInt(frames[i].value);
            }
            introDropData.cameraPointsCurve.keys = frames;
        }
        // Registers this manager with the dragon beast that runs the head start.
        dragon = GameObject.Find("Beasts").GetComponent<Dragon>();
        if(dragon) {
            dragon.SetManager(this);
        }
        
        Debug.Log(headStart);
        if(headStart > 0) {
            heroController.HeadStartPosition();
        }

	}
    
    private void Update() {

        // Paused, hero-less or zero-timescale frames (including the tutorial popup) stop footsteps
        // and skip all further work, including timers and state changes.
        if(PauseMenu.paused || !Hero.hero || Time.timeScale == 0) {
            if(Hero.hero && Hero.hero.footsteps.isPlaying) {
                Hero.hero.footsteps.Stop();
            }
            return;
        }
        // MoveGlyphText sets the scale to 5; it shrinks by 25 per real second (scaled delta
        // divided by timeScale) down to 1, which takes 0.16 seconds.
        if(glyphResults.transform.localScale.x != 1) {
            float glyphResultXScale = glyphResults.transform.localScale.x;
            glyphResultXScale -= Time.deltaTime * (1f / Time.timeScale) * 25;
            glyphResultXScale = Mathf.Clamp(glyphResultXScale,1,555);
            glyphResults.transform.localScale = Vector3.one * glyphResultXScale;
        }
        
        // Fires once per run, the first frame the live score passes the saved high score.
        if(!beatHighScore && SaveState.HighScore < StatisticsManager.score) {
            beatHighScore = true;
            highScoreStamp.renderer.enabled = true;
            highScoreStamp.SendEvent("Score");
            Hero.hero.audio.PlayOneShot(highScoreSound);
        }
        if(Time.realtimeSinceStartup - lastGlyphResultsChangeTime > 2 && glyphResults.Text != string.Empty) {
            glyphResults.Text = string.Empty;
        }
        if(waveState != WaveState.HeroDeath) {
            // Unscaled survival time, so slow motion does not slow this counter; it stops while
            // the hero is dead.
            StatisticsManager.aliveForSeconds += (Time.deltaTime / Time.timeScale);
        }
        
        // A zero fade time serves as "not yet shown": the quest list appears after 2 seconds alive
        // and hides 3.5 scaled seconds later.
        if(StatisticsManager.aliveForSeconds >= 2 && fadeInitialQuestListTime == 0) {
            InitializeQuestList();
            fadeInitialQuestListTime = Time.time;
        }
        if(Time.time - fadeInitialQuestListTime > 3.5f && initialQuestList.renderer.enabled && fadeInitialQuestListTime != 0) {
            initialQuestList.renderer.enabled = false;
        }

		ProcessHudBar();	
		// Enemies and hero move only once the intro has ended and while the hero is alive.
		if(waveState != WaveState.HeroDeath && waveState != WaveState.StartOfGame) {
			enemyManager.Tick();
            
			heroController.Tick();
		}
        
        if(rageEffect) {
            if(StatisticsManager.rageActive) {
                rageEffect.EmitAll(false);
            } else {
                rageEffect.StopAll();
            }
        }
        
        
		// The wave clock runs on scaled time, and it freezes during resurrection.
		if(waveState != WaveState.HeroResurrection) {
			waveTimeRemaining -= Time.deltaTime;
		}
		

        // Landing intro, in three steps: on the load frame the landing clip is frozen at speed 0;
        // frameDelayFromLevelStart frames later it plays; on every later frame slow motion and
        // camera are driven by curves.
        if(waveState == WaveState.StartOfGame && headStart == 0) {
            if(Time.frameCount == levelLoadFrame) {
                Hero.hero.animation["landing"].speed = 0;
                Hero.hero.animation.CrossFade("landing");
                Hero.hero.animation.CrossFadeQueued("fightingStance",0.5f);
                
                Hero.hero.altAnimation["landing"].speed = 0;
                Hero.hero.altAnimation.CrossFade("landing");
                Hero.hero.altAnimation.CrossFadeQueued("fightingStance",0.5f);
                
                landingStartTime = Time.time;
            } else if((Time.frameCount - levelLoadFrame) == introDropData.frameDelayFromLevelStart) {
                Hero.hero.animation["landing"].speed = 1;
                Hero.hero.altAnimation["landing"].speed = 1;
                landingStartTime = Time.time;
                landing = true;
            } else if(landing) {
                float timeIntoLanding = Time.time - landingStartTime;
                float lerpTime = timeIntoLanding / introDropData.dropAnimLength;
                    // Slow motion comes from the slomo curve sampled at the landing fraction,
                    // clamped to a timeScale between 0 and 100.
                    Time.timeScale = Mathf.Clamp(introDropData.slomoCurve.Evaluate(lerpTime),0f,100f);
                
                int cutoff = 0;
                int cutoffTwo = introDropData.cameraPointsCurve.keys.Length - 1;

                // Finds the last camera key whose time the fraction has passed, then interpolates
                // toward the next key. Example: key times 0, 0.5, 1 with values 2, 50, 100 and a
                // fraction of 0.75 give cutoff 1, a local fraction of (0.75−0.5)/(1−0.5) = 0.5,
                // and CameraLerp(50, 100, 0.5).
                for(int i = 0; i < introDropData.cameraPointsCurve.keys.Length; i++) {
                    if(lerpTime > introDropData.cameraPointsCurve.keys[i].time) {
                        cutoff = i;
                    }
                }

                if(cutoff == introDropData.cameraPointsCurve.keys.Length - 1) {
                    cutoffTwo = cutoff;
                } else {
                    cutoffTwo = cutoff + 1;
                }
                
                lerpTime -= introDropData.cameraPointsCurve.keys[cutoff].time;
                
                lerpTime /= (introDropData.cameraPointsCurve.keys[cutoffTwo].time - introDropData.cameraPointsCurve[cutoff].time);

                mainSceneCamera.CameraLerp(Mathf.RoundToInt(introDropData.cameraPointsCurve.keys[cutoff].value), Mathf.RoundToInt(introDropData.cameraPointsCurve.keys[cutoffTwo].value), lerpTime);
            }
            // The landing dust effect and sound fire once, squibStartTime scaled seconds after the
            // drop starts; the effect is detached so that it stays where the hero landed.
            if(landing && Time.time - landingStartTime > squibStartTime && !squibStarted) {
                landingEffect.transform.position = Hero.hero.transform.position;
                landingEffect.transform.parent = null;
                squibStarted = true;
                landingEffect.EmitAllAnyDevice(true);
                Hero.hero.audio.PlayOneShot(landingSound);
                if(QuestManager.nightMode) {
                    InfGameCenter.i.ANotAfraid();
                }
            }
            // After 2.9 seconds the intro ends: it enters Combat with fresh timers and normal
            // time, or the dragon head start if headStart is set.
            if(landing && Time.time - landingStartTime > 2.9f) {
                if(!landingDebugMode) {
                    if(headStart == 0) {
                        waveState = WaveState.Combat;
                        lastArrowHailTime = Time.time;
                        waveTimeRemaining = WaveData.waveData.waves[ClampedWaveNumber].length;
                        lastBroSpawnTime = Time.time;
                        Time.timeScale = 1;
                        Hero.hero.animation.CrossFade("battleWalk1",0.3f);
                        Hero.hero.altAnimation.CrossFade("battleWalk1",0.3f);
                        TutorialPop();
                    } else {
                        waveState = WaveState.HeadStart;
                        dragon.InitializeBeast(SaveState.shields[SaveState.EquippedShield].beastName);
                        dragon.Headstart(headStart);
                        QuestPopup.questPopup.popups.Enqueue(headStart + "m " + SaveState.txt["headStart"]);
                        healthPickup.EmitAll(false);
                    }                    
                } else {
                    // Debug replay: setting the load frame to the next frame makes the first
                    // branch match again, so the landing freezes and plays once more.
                    levelLoadFrame = Time.frameCount + 1;
                    landing = false;
                    Hero.hero.animation.Play("walk");
                    Hero.hero.animation.Play("landing");
                    Hero.hero.altAnimation.Play("walk");
                    Hero.hero.altAnimation.Play("landing");
                }
            }
        } else if(waveState == WaveState.StartOfGame && headStart > 0) {
            Debug.Log(headStart);
            waveState = WaveState.HeadStart;
            dragon.InitializeBeast(SaveState.shields[SaveState.EquippedShield].beastName);
            dragon.Headstart(headStart);
            QuestPopup.questPopup.popups.Enqueue(headStart + "m " + SaveState.txt["headStart"]);
            heroController.HeadStartPosition();
        } else if(waveState == WaveState.HeadStart) {
            // The hero is moved to the dragon's exit point once; after that the hero only walks
            // until HeroUpToCameraAfterDragon sets the done flag.
            if(dragon.doneHeadStart) {
                if(!updatedHeroAfterDragon) {
                    heroController.MoveHeroAfterDragon(dragon.exitPoint);
                    updatedHeroAfterDragon = true;
                } else {
                    Hero.hero.animation.Play("walk");
                }
            }
            // Entering combat from the head start resets the wave clock, the hail timer and the
            // spawn timer, and restores normal time.
            if(heroDoneAfterDragon) {
                Time.timeScale = 1;
                waveState = WaveState.Combat;
                heroController.hero.CrossFade("battleWalk1");
                waveStartTime = Time.time;
                dragon.scrollManager.SetFocalPointtoDragon(1,null);
                waveTimeRemaining = WaveData.waveData.waves[ClampedWaveNumber].length;
                lastArrowHailTime = Time.time;
                lastBroSpawnTime = Time.time;
            }
        } else if(waveState == WaveState.Combat) {
            StatisticsManager.statisticsManager.DrainRage();
            // A wave ends only when its time has run out, every enemy is dead and the hero is not
            // mid-move.
            if(waveTimeRemaining <= 0 && enemyManager.AllEnemiesDead() && !heroController.isDoingMove) {
                // waveNumber is zero-based, so this is true when the tenth wave finishes.
                if(waveNumber + 1 == 10) {
                    InfGameCenter.i.AImmortal();
                }
                Hero.hero.animation.CrossFade("walk",0.7f);
                Hero.hero.altAnimation.CrossFade("walk",0.7f);
                waveEndingTime = Time.time;
                waveState = WaveState.BetweenWaves;
                //ending wave, time for stats screen
                statScreenTotalLines = 
                    StatisticsManager.statisticsManager.waveStats.LeftString(WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerEnemy,
                    WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerArrowHail);
                    
                StatisticsManager.statisticsManager.waveStats.RightString(WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerEnemy,
                    WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerArrowHail);
                
                // Two stat lines show at once; the loop schedules the rest.
                linesToDisplay = 2;
                
                // Line i is revealed (i−1)×0.8 seconds from now. Example: 5 total lines gives
                // calls at 0.8, 1.6 and 2.4 s, bringing linesToDisplay from 2 to 5.
                for(int i = linesToDisplay; i < statScreenTotalLines; i++) {
                    Invoke("AddLineToDisplay",0.8f + (((float)i - 2f) * 0.8f));
                }
                
                
                StatisticsManager.statisticsManager.waveStatsLeft.Text = StatisticsManager.statisticsManager.waveStats.GetLines(true,2);
                StatisticsManager.statisticsManager.waveStatsRight.Text = StatisticsManager.statisticsManager.waveStats.GetLines(false,2);
                
                StatisticsManager.statisticsManager.waveStats.Reset();
                
                StatisticsManager.statisticsManager.victoryText.SetActive(true);
                
                
                // waveEndingTime was just set to now, so this starts at 28; the value drops by one
                // every quarter second.
                lastTapToContinueFlash = Mathf.FloorToInt((7f-(Time.time-waveEndingTime)) * 4f);
                
                Hero.hero.audio.clip = StatisticsManager.statisticsManager.victorySound;
                Hero.hero.audio.PlayOneShot(StatisticsManager.statisticsManager.nextLineSound);
                Hero.hero.audio.loop = false;
                Hero.hero.audio.Play();
                // Collection and asset unloading run during the stats pause, when gameplay is
                // idle.
                GC.Collect();
                Resources.UnloadUnusedAssets();
            } else if(enemyManager.AllEnemiesDead() && Time.time - lastBroSpawnTime > CurrentWave.TotalTime + CurrentWave.gapBetweenEnemies && waveTimeRemaining > 0) {
                // An arrow hail replaces the spawn once arrowHailTime has passed since the last
                // hail; night mode skips hails.
                if(Time.time - lastArrowHailTime > CurrentWave.arrowHailTime && !QuestManager.nightMode) {
                    if(enemyManager.AllEnemiesDead()) {
                        waveState = WaveState.ArrowHail;
                        SoundsAndEffects.s.audio.PlayOneShot(arrowsWarningHorn);
                        heroController.arrowBlockState = HeroController.ArrowBlockState.WaitingForSwipe;
                        
                        arrowStartTime = Time.time;
                        arrowsLaunched = false;
                        secondArrowsLaunched = false;
                        breakingArrows = false;
                        swipeState = SwipeState.Idle;
                        // The hail uses a single glyph plus a background enemy; swipeState is
                        // reset to Idle so that a correct swipe can mark it Correct.
                        currentGlyph = GetRandomGlyph();
                        enemyManager.SpawnBackgroundEnemy(currentGlyph);
                        NewGlyphAnimator.glyphAnimator.shieldGlow.material.SetColor("_TintColor", Color.yellow);
                        NewGlyphAnimator.glyphAnimator.directionQueue.Enqueue(currentGlyph);
                        EnableMultiGlyph(1);
                        NewGlyphAnimator.glyphAnimator.ActivateGlyph();
                    }
                } else {
                    // For example, a comboChance of 0.25 makes about one spawn in four a combo.
                    comboMode = (UnityEngine.Random.Range(0f,1f) < CurrentWave.comboChance);
                    if(comboPreviewMode != -1) {
                        comboMode = true;
                    }
                    // Cleared at each spawn; the multi-glyph completion check at the end of Update
                    // needs it false.
                    tookDamageThisTurn = false;
                    if(!comboMode) {
                        //normal bro
                        brosSpawned++;
                        lastBroSpawnTime = Time.time;
						int rand = UnityEngine.Random.Range(0,moves.Length);
						// Rerolls until the pick differs from the previous one; with a single move
						// the loop is skipped and repeats are allowed.
						while(rand == lastMove && moves.Length > 1) {
							rand = UnityEngine.Random.Range(0,moves.Length);
						}
						lastMove = rand;
						
						int glyphNumberForUse = GetRandomGlyph();
						moveQueue.Enqueue(moves[rand].Copy(glyphNumberForUse));
						// The enemy spawns at the distance it closes in glyphCrossScreenTime, so
						// it reaches the hero as the glyph crosses the screen.
						enemyManager.SpawnEnemy(moves[rand].enemyMoveId, DistanceFromPlayerToSpawn(CurrentWave.glyphCrossScreenTime));
						EnableMultiGlyph(1);
						NewGlyphAnimator.glyphAnimator.ActivateGlyph();
                    } else {
                        lastBroSpawnTime = Time.time;
						int rand = UnityEngine.Random.Range(0,comboMoves.Length);
						while(rand == lastMove && comboMoves.Length > 1) {
							rand = UnityEngine.Random.Range(0,comboMoves.Length);
						}
						lastMove = rand;
						
						// The preview override is applied after lastMove is stored, so lastMove
						// keeps the random pick.
						if(comboPreviewMode != -1) {
							rand = comboPreviewMode;
						}
						
						CurrentComboMove = rand;
						enemyManager.ClearAllBackgroundEnemies();
						// NextEnemyMultiMove reads the head of comboMoveQueue, so this Enqueue
						// must come before the loop below for an empty queue to have a head.
						comboMoveQueue.Enqueue(comboMoves[rand].Copy(GetRandomGlyph()));
                        enemyManager.comboAttackStarted = false;
                        // One combo enemy per entry of the multi-move set, each placed from its
                        // own timeToReachHero; each one adds to brosSpawned.
                        for (int i = 0; i < NextEnemyMultiMove.moves.Length; i++)
                        {
                            enemyManager.SpawnComboEnemy(NextEnemyMultiMove.moves[i].moveId,
                                        enemyManager.moveList[NextEnemyMultiMove.moves[i].moveId].distanceFromHeroAtStart,
                                        NextEnemyMultiMove.moves[i].snapToHeroRoot,
                                        DistanceFromPlayerToSpawn(NextEnemyMultiMove.moves[i].timeToReachHero));

                            
						    brosSpawned++;
						}

                        // Timestamp and handled-action index are reset so that the hero controller
                        // starts the new combo fresh.
                        heroController.comboEnemiesInitializedTime = Time.time;
                        heroController.lastMultiGlyphActionHandled = -1;
						// One glyph per combo enemy.
						EnableMultiGlyph(NextEnemyMultiMove.moves.Length);
                        glyphResults.Text = string.Empty;
                    }
                    
                    
                }
            }

        } else if(waveState == WaveState.PreviewMode) {
			lastBroSpawnTime = Time.time;

            // Random.Range with int bounds excludes the top bound, so the glyph is 0 to 3, the
            // same range GetRandomGlyph gives.
            moveQueue.Enqueue(moves[previewMove].Copy(UnityEngine.Random.Range(0,4)));

            enemyManager.SpawnEnemy(moves[previewMove].enemyMoveId,DistanceFromPlayerToSpawn(1));
            // EnableGlyph reads the head of moveQueue, which is this entry only if earlier entries
            // have been dequeued.
            EnableGlyph(true);
            if(!previewGlitchMode) {
                waveState = WaveState.Idle;
            }
        } else if(waveState == WaveState.ArrowHail) {
            
            
            // Hail timeline from the horn: first volley at 3.5 s, second at 5.25 s, arrow break at
            // 8.05 s, back to Combat at 10 s. Each flag makes its step fire once.
            if(Time.time - arrowStartTime > 3.5f && !arrowsLaunched) {
                arrowsLaunched = true;
                Instantiate(arrowsPrefab,heroController.hero.transform.position,heroController.hero.transform.rotation);
                Invoke("InvokedArrowSound",0.1f);
                // A correct swipe (from the glyph check or PerfectSwipe) lodges three arrows in
                // the shield, with timings 1, 1.2 and 1.6.
                if(swipeState == SwipeState.Correct) {
                    ((GameObject)Instantiate(shieldArrowPrefab,Hero.hero.shieldArrowTargets[0].position, Quaternion.identity)).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[0],1f);
                    ((GameObject)Instantiate(shieldArrowPrefab,Hero.hero.shieldArrowTargets[1].position, Quaternion.identity)).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[1],1.2f);
                    ((GameObject)Instantiate(shieldArrowPrefab,Hero.hero.shieldArrowTargets[2].position, Quaternion.identity)).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[2],1.6f);
                } else {
                    // In ArrowHail, EnableGlyph(false) only hides the glyph without its
                    // missed-swipe penalty; the TakeDamage below sets health to 0 during a hail,
                    // so a missed hail kills unless health is -1.
                    EnableGlyph(false);
                    Instantiate(arrowsPrefab,heroController.hero.transform.position + new Vector3(0.5f,0f,0.5f),heroController.hero.transform.rotation);
                    TakeDamage();
                        glyphResults.Text = glyphResultStrings.killedByArrows[UnityEngine.Random.Range(0,glyphResultStrings.killedByArrows.Length)];
                        MoveGlyphText();
                        lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
                }
            }
            if(Time.time - arrowStartTime > 5.25f && !secondArrowsLaunched) {
                secondArrowsLaunched = true;
                Instantiate(arrowsPrefab,heroController.hero.transform.position + new Vector3(0.5f,0f,0.5f),heroController.hero.transform.rotation);
            }
            // Survival is credited here; a death earlier in the hail changes waveState, so this
            // step is not reached.
            if(Time.time - arrowStartTime > 8.05f && !breakingArrows) {
                breakingArrows = true;
                heroController.hero.CrossFade("arrowBreak",0.6f);
                Hero.hero.altAnimation.CrossFade("arrowBreak",0.6f);
                Invoke("InvokedArrowBreakSound",1f);
                heroController.arrowBlockState = HeroController.ArrowBlockState.BreakArrows;
                
                QuestManager.SurvivedArrowHail();
                SaveState.TotalHailsSurivived++;
                StatisticsManager.statisticsManager.waveStats.arrowHailsSurivived++;
                InfGameCenter.i.AFightInTheShade();
            }
            if(Time.time - arrowStartTime > 10f) {
                // Back-dating by 2 seconds shortens the wait before the first spawn after the
                // hail.
                lastBroSpawnTime = Time.time - 2f;
                waveState = WaveState.Combat;
                heroController.hero.CrossFade("battleWalk1");
                Hero.hero.altAnimation.CrossFade("battleWalk1");
                heroController.arrowBlockState = HeroController.ArrowBlockState.None;
                lastArrowHailTime = Time.time;
            }
        } else if(waveState == WaveState.BetweenWaves) {
            // Runs once every stat line is shown. The quarter-second step alternates between even
            // and odd, so the prompt's colour switches between red and clear, and the label is
            // rebuilt only when the string changes.
            if(Mathf.FloorToInt((7f-(Time.time-waveEndingTime)) * 4f) < lastTapToContinueFlash && linesToDisplay == statScreenTotalLines) {
                bool flash = Mathf.FloorToInt((7f-(Time.time-waveEndingTime)) * 4f) % 2 == 0;
                string newText = StatisticsManager.statisticsManager.waveStats.rightString + "\n\n" + 
                    (flash ? Color.red : Color.clear) + SaveState.txt["StatToContinue"] + Color.red;
                if(StatisticsManager.statisticsManager.waveStatsRight.Text != newText) {
                    StatisticsManager.statisticsManager.waveStatsRight.Text = newText;
                }
            }


            // A tap advances only after every line has appeared; after 8.5 seconds the next wave
            // starts regardless.
            if((linesToDisplay == statScreenTotalLines && Input.GetMouseButtonDown(0)) || Time.time - waveEndingTime > 8.5f) {
                lastBroSpawnTime = Time.time;
                waveNumber++;
                StatisticsManager.wavesCompleted++;
                StatisticsManager.wavesCompletedNoHit++;
                Hero.hero.animation.CrossFade("battleWalk1",0.6f);
                Hero.hero.altAnimation.CrossFade("battleWalk1",0.6f);
                waveState = WaveState.Combat;
                // waveNumber is zero-based, so the popup shows the one-based wave.
                QuestPopup.questPopup.popups.Enqueue(SaveState.txt["wave"] + " " + (waveNumber + 1));
                waveTimeRemaining = WaveData.waveData.waves[ClampedWaveNumber].length;
                
                StatisticsManager.statisticsManager.waveStatsLeft.Text = string.Empty;
                StatisticsManager.statisticsManager.waveStatsRight.Text = string.Empty;
                StatisticsManager.statisticsManager.victoryText.SetActive(false);
                
                Hero.hero.audio.Stop();
            }
        } else if(waveState == WaveState.HeroDeath) {
            mainSceneCamera.MoveTowardsDeathCam();
            
            if(Hero.hero.footsteps.isPlaying) {
                Hero.hero.footsteps.Stop();
            }
        }
        // Single-glyph judging runs only while a glyph is on show and no result has been recorded
        // for it yet.
        if(isShowingGlyph && swipeState == SwipeState.Idle) {
            SwipeState state = GetGlyphState();
            // Preview forces Early, which neither branch below handles, so no swipe is scored or
            // punished.
            if(previewMove != -1) {
                state = SwipeState.Early;
            }
            // A correct swipe scores a flat 250 and marks swipeState Correct, which stops judging
            // until EnableGlyph(true) resets it.
            if(state == SwipeState.Perfect) {
                glyphResults.Text = glyphResultStrings.lastMinuteSwipe[UnityEngine.Random.Range(0,glyphResultStrings.lastMinuteSwipe.Length)];
                MoveGlyphText();
                lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
                GlyphAnimator.glyphAnimator.Success();
                
                enemyManager.WarpToNearHero(5);
                swipeState = SwipeState.Correct;
                
                if(StatisticsManager.multiplier > 1) {
                    SoundsAndEffects.s.audio.PlayOneShot(SoundsAndEffects.s.swipeMultiplier);
                } else {
                    SoundsAndEffects.s.audio.PlayOneShot(SoundsAndEffects.s.swipePerfect);
                }
                StatisticsManager.statisticsManager.AddScore(250);
                StatisticsManager.statisticsManager.Scored();
                
				// isShowingGlyph is cleared before EnableGlyph(false) so that the disable path
				// skips its missed-swipe penalty; reversing these lines would punish a correct
				// swipe.
				isShowingGlyph = false;
				EnableGlyph(false);
            } else if(state == SwipeState.Fail) {
                glyphResults.Text = glyphResultStrings.incorrectSwipe[UnityEngine.Random.Range(0,glyphResultStrings.incorrectSwipe.Length)];
                MoveGlyphText();
                lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
				SpawnLightningBolt();
				TakeDamage();
				GlyphAnimator.glyphAnimator.Fail();
                
                StatisticsManager.statisticsManager.waveStats.incorrectSwipes++;
				swipeState = SwipeState.Fail;
				isShowingGlyph = false;
				EnableGlyph(false);
                
                GameObject smear = Instantiate(bloodSmear,Vector3.zero,Quaternion.identity) as GameObject;
                // The smear lands in a random screen corner: x has a magnitude of 192–280 and y of
                // 160–224, each with a random sign, at depth −995, tilted up to ±30°.
                smear.transform.position = new Vector3(UnityEngine.Random.Range(192f,280f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),UnityEngine.Random.Range(160f,224f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),-995f);
                smear.transform.Rotate(0,0,UnityEngine.Random.Range(-30f, 30f),Space.World);
            }
        } else if(isShowingMultiGlyph && NewGlyphAnimator.glyphAnimator.multiGlyphState == -1 && !tookDamageThisTurn) {
            lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
            isShowingMultiGlyph = false;
            NewGlyphAnimator.glyphAnimator.Cancel();
            enemyManager.WarpToNearHero(5);
        }
	}
    
    /// <summary>
    /// Called by name through Invoke from the wave-end code, so renaming it breaks the stats
    /// reveal. Each call shows one more line in both columns.
    /// </summary>
    public void AddLineToDisplay() {
        linesToDisplay++;
        StatisticsManager.statisticsManager.waveStatsLeft.Text = StatisticsManager.statisticsManager.waveStats.GetLines(true,linesToDisplay);
        StatisticsManager.statisticsManager.waveStatsRight.Text = StatisticsManager.statisticsManager.waveStats.GetLines(false,linesToDisplay);
        Hero.hero.audio.PlayOneShot(StatisticsManager.statisticsManager.nextLineSound);
    }

    private int linesToDisplay;
    private int statScreenTotalLines;

    

    /// <summary>
    /// Scores the base normal-swipe value and takes one point of rage.
    /// </summary>
    public void GoodSwipe() {
        StatisticsManager.statisticsManager.AddScore(
                StatisticsManager.statisticsManager.scoreData.normalSwipeBaseScore
            );
        StatisticsManager.statisticsManager.Scored();
        StatisticsManager.statisticsManager.AddRage(-1);
        glyphResults.Text = glyphResultStrings.greatSwipe[UnityEngine.Random.Range(0,glyphResultStrings.greatSwipe.Length)];
        lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
        StatisticsManager.statisticsManager.waveStats.decentSwipes++;
    }
    /// <summary>
    /// Scores the base perfect-swipe value, adds one rage and launches the rage ball from the
    /// weapon tip.
    /// </summary>
    public void PerfectSwipe() {
        LifetimeStats.perfectSwipes++;
        StatisticsManager.statisticsManager.AddScore(
                StatisticsManager.statisticsManager.scoreData.perfectSwipeBaseScore
            );
        StatisticsManager.statisticsManager.Scored();
        StatisticsManager.statisticsManager.AddRage(1);
        rageBall.Init(Hero.hero.weaponTip);
        glyphResults.Text = glyphResultStrings.lastMinuteSwipe[UnityEngine.Random.Range(0,glyphResultStrings.lastMinuteSwipe.Length)];
        MoveGlyphText();
        lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
        StatisticsManager.statisticsManager.waveStats.perfectSwipes++;
        // During a hail this makes the first volley land in the shield instead of hitting the
        // hero.
        if(waveState == WaveState.ArrowHail) {
            swipeState = SwipeState.Correct;
        }
    }
    /// <summary>
    /// Skipped when the hero is already dead; otherwise it shows a missed-swipe phrase, costs
    /// health and leaves a smear.
    /// </summary>
    public void DidntSwipeMultiGlyph() {
        if(heroHealth != 0) {
            glyphResults.Text = glyphResultStrings.didntSwipe[UnityEngine.Random.Range(0,glyphResultStrings.didntSwipe.Length)];
            MoveGlyphText();
            lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
            TakeDamage();
            
            GameObject smear = Instantiate(bloodSmear,Vector3.zero,Quaternion.identity) as GameObject;
            smear.transform.position = new Vector3(UnityEngine.Random.Range(192f,280f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),UnityEngine.Random.Range(160f,224f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),-995f);
            smear.transform.Rotate(0,0,UnityEngine.Random.Range(-30f, 30f),Space.World);
        }
    }
    
    /// <summary>
    /// Same as DidntSwipeMultiGlyph but with the wrong-swipe phrases.
    /// </summary>
    public void MissedMultiGlpyh() {
        if(heroHealth != 0) {
            glyphResults.Text = glyphResultStrings.incorrectSwipe[UnityEngine.Random.Range(0,glyphResultStrings.incorrectSwipe.Length)];
            MoveGlyphText();
            lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
            TakeDamage();
            
            GameObject smear = Instantiate(bloodSmear,Vector3.zero,Quaternion.identity) as GameObject;
            smear.transform.position = new Vector3(UnityEngine.Random.Range(192f,280f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),UnityEngine.Random.Range(160f,224f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),-995f);
            smear.transform.Rotate(0,0,UnityEngine.Random.Range(-30f, 30f),Space.World);
        }
    }
    
    public void InvokedArrowSound() {
        Hero.hero.audio.PlayOneShot(arrowSound);
    }
    
    public void InvokedArrowBreakSound() {
        Hero.hero.audio.PlayOneShot(arrowBreakSound);
    }

    public void ComboEnemyKilled()
    {
        lastBroSpawnTime = Time.time;
    }

    /// <summary>
    /// Queue.Peek throws InvalidOperationException on an empty queue, so callers need a pending
    /// move.
    /// </summary>
    public int NextMove {
        get {
            return moveQueue.Peek().heroMoveId;
        }
    }

    public int NextComboMove {
        get {
            return comboMoveQueue.Peek().heroMoveId;
        }
    }
    /// <summary>
    /// Maps the head combo move's enemyMultiMoveId to the enemy move set; it needs a non-empty
    /// comboMoveQueue.
    /// </summary>
    public EnemyMove.MultiMoveSet NextEnemyMultiMove
    {
        get
        {
            return enemyManager.multiMoveList[comboMoveQueue.Peek().enemyMultiMoveId];
        }
    }
    
    /// <summary>
    /// Removes the head of moveQueue only.
    /// </summary>
    public void Dequeue() {
        moveQueue.Dequeue();
    }
    
    /// <summary>
    /// Dividing by 1/t is multiplying by t: the closing speed times the arrival time. Example: walk
    /// 4, run 6 and t = 2 give 20.
    /// </summary>
    public float DistanceFromPlayerToSpawn(float timeToArrive) {
        return (heroController.defaultWalkSpeed + enemyManager.baseRunSpeed) / (1f / timeToArrive);
    }
    
    public bool HealthFull {
        get {
            return heroHealth == heroHealthAtStart;
        }
    }
    
	/// <summary>
	/// Rounding a uniform value in −0.45 to 3.45 gives 0 to 3; the inner values get width 1 and the
	/// outer two get 0.95 each.
	/// </summary>
	public int GetRandomGlyph() {
		return Mathf.RoundToInt(UnityEngine.Random.Range(-0.45f,3.45f));
	}

    public int CurrentComboMove { get; set; }
    
    /// <summary>
    /// Applies one hit, handles death, then refreshes sky tint and life meter.
    /// </summary>
    public void TakeDamage() {
        // A dead hero takes no further hits, and tookDamageThisTurn stays unchanged.
        if(heroHealth == 0) { return; }
        tookDamageThisTurn = true;
        // A health of −1 only shakes the camera and returns before the meter refresh.
        if(heroHealth == -1) {
            ShakeCamera();
            return;
        } else {
            // Any hit resets the no-hit and no-damage streaks and ends rage.
            heroHealth--;
            StatisticsManager.wavesCompletedNoHit = 0;
            StatisticsManager.enemiesDefeatedNoDamage = 0;
            StatisticsManager.statisticsManager.EndRage();
            heroHealth = Mathf.Clamp(heroHealth,0,555);
            // Any hit during an arrow hail is fatal.
            if(waveState == WaveState.ArrowHail) {
                heroHealth = 0;
            }
            
            // Death stops glyphs and music, freezes gameplay via HeroDeath, clears both move
            // queues and all enemies, and restores normal time so that the death animation is not
            // slowed.
            if(heroHealth == 0) {
                isShowingMultiGlyph = false;
                NewGlyphAnimator.glyphAnimator.Cancel();
                (FindObjectOfType(typeof(BattleMusic)) as BattleMusic).isDead = true;
                // Only distance since the last life is credited. Example: 350.7 m now and 200 last
                // life give 150.
                QuestManager.WalkedMeters(Mathf.FloorToInt(heroController.DistanceTravelled) - distanceTravelledLastLife);
                StatisticsManager.heroDead = true;
                waveState = WaveState.HeroDeath;
                InfGameCenter.i.UpdateLeaderboards(StatisticsManager.score,Mathf.FloorToInt(heroController.DistanceTravelled),
                    StatisticsManager.enemiesDefeated,Mathf.FloorToInt(StatisticsManager.aliveForSeconds));
                heroController.PlayDeathAnimation();
                
                mainSceneCamera.drawBackground = false;
                
                onDeathFsm.SendEvent("HeroDeath");
                mainSceneCamera.SetCameraTarget(3,0);
                
                InfGameCenter.i.ADeathsEmbrace();

                Time.timeScale = 1f;
                moveQueue.Clear();
                comboMoveQueue.Clear();
                enemyManager.ClearAllEnemies();
                
                SaveState.TotalMetersWalked += Mathf.FloorToInt(heroController.DistanceTravelled) - distanceTravelledLastLife;
                // Recording the death distance keeps a resurrected run from counting the same
                // metres twice.
                distanceTravelledLastLife = Mathf.FloorToInt(heroController.DistanceTravelled);
                // Integer division: 1234 total metres give 123.
                InfGameCenter.i.AFromHereToThere((int)SaveState.TotalMetersWalked/10);
                
                // On a tie the saved high score stays and newHighScore is false.
                if(StatisticsManager.score > SaveState.HighScore) {
                    SaveState.HighScore = StatisticsManager.score;
                    ScoreScreen.newHighScore = true;
                } else {
                    ScoreScreen.newHighScore = false;
                }
                LifetimeStats.MapStatsUpdate(QuestManager.currentLevel,StatisticsManager.score,StatisticsManager.enemiesDefeated,Mathf.FloorToInt(StatisticsManager.aliveForSeconds),Mathf.FloorToInt(heroController.DistanceTravelled));
                // Analytics summary that closes the timed "Battle" event started in Awake.
                System.Collections.Generic.Dictionary<string,string> endParams = new System.Collections.Generic.Dictionary<string, string>();
                endParams.Add("Game Center Name",InfGameCenter.gameCenterName);
                endParams.Add("Score",StatisticsManager.score.ToString());
                endParams.Add("Distance",Mathf.FloorToInt(heroController.DistanceTravelled).ToString());
                endParams.Add("Enemies Defeated",StatisticsManager.enemiesDefeated.ToString());
                endParams.Add("Alive For Seconds",StatisticsManager.aliveForSeconds.ToString());
                endParams.Add("Used Revive?",revivedThisRound.ToString());
                FlurryBinding.endTimedEvent("Battle", endParams);
            } else {
                ShakeCamera();
                playmakerEffect.SendEvent("Flash");
            }
            
        }
        // Sky tint follows the health fraction, e.g. 0/1 gives 0 on death.
        heroController.scrollingManager.skyTint.Tint((float)heroHealth / (float)heroHealthAtStart);
        foreach(Renderer r in lifeMeters) {
            r.enabled = false;
        }
        // Every meter is hidden, then one is shown: the last meter at high health, otherwise the
        // one indexed by health unless the resurrection ankh is showing. Example: 3 meters and
        // health 0 show meter 0.
        if(heroHealth >= lifeMeters.Length - 1) {
            lifeMeters[lifeMeters.Length - 1].enabled = true;
        } else if(!lifeMeterAnkh.enabled) {
            lifeMeters[heroHealth].enabled = true;
        }
        // Low health (below 3) plays the shatter effect and sound.
        if(heroHealth < 3) {
            lifeMeterShatter.Emit();
            Hero.hero.audio.PlayOneShot(shatterSound);
        }
    }
    
    /// <summary>
    /// Restores a dead hero: shows the ankh, re-enables cameras, plays the resurrection animation
    /// and effects, and resets the music.
    /// </summary>
    public void ResurrectHero() {
        lifeMeterAnkh.enabled = true;
        ScoreScreen.resurrectStatueActive = false;
        
        lifeMeterAnkh.SendMessage("Zoom");
        mainSceneCamera.camera.enabled = true;
        mainSceneCamera.drawBackground = true;
        hudCamera.enabled = true;
        heroController.PlayResurrectAnimation();
        // The state must change before AddLife so that its HeroDeath guard passes and the pickup
        // sound and effect are skipped.
        waveState = WaveState.HeroResurrection;
        AddLife(heroHealthAtStart);
        
        revivedThisRound = true;
        StatisticsManager.timesResurrected++;
        
        StatisticsManager.heroDead = false;
        playmakerEffect.SendEvent("Flash");
        resurrectionPartOne.EmitAllAnyDevice(true);
        // The second effect starts partTwoDelay seconds later; the method is called by name.
        Invoke("ResurrectPartTwo",partTwoDelay);
        Hero.hero.audio.PlayOneShot(resurrectionSound);
        (FindObjectOfType(typeof(BattleMusic)) as BattleMusic).Reset();
    }
    
    public void ResurrectPartTwo() {
        resurrectionPartTwo.EmitAllAnyDevice(true);
    }

    /// <summary>
    /// Adds health unless health is full or the hero is dead, then redraws tint and meter. Example:
    /// after resurrection, 0 + 1 gives full health.
    /// </summary>
    public void AddLife(int l) {
        playmakerEffect.SendEvent("LifeFlash");
        if(heroHealth != heroHealthAtStart && waveState != WaveState.HeroDeath) {
            heroHealth += l;
        }
        if(waveState != WaveState.HeroResurrection) {
            Hero.hero.audio.PlayOneShot(healthPickupSound);
            healthPickup.EmitAll(true);
        }
        heroController.scrollingManager.skyTint.Tint((float)heroHealth / (float)heroHealthAtStart);
        foreach(Renderer r in lifeMeters) {
            r.enabled = false;
        }
        // Full health or health at or above the last meter index shows the last meter; otherwise
        // the meter at the health index.
        if(heroHealth >= lifeMeters.Length - 1 || heroHealth == heroHealthAtStart) {
            lifeMeters[lifeMeters.Length - 1].enabled = true;
        } else {
            lifeMeters[heroHealth].enabled = true;
        }
    }
    
    /// <summary>
    /// Floored distance at the last death, so per-life distance can be computed.
    /// </summary>
    private int distanceTravelledLastLife;
	
	/// <summary>
	/// Starts a glyph set of glyphCount glyphs that cross the screen in the wave's
	/// glyphCrossScreenTime.
	/// </summary>
	public void EnableMultiGlyph(int glyphCount) {
		NewGlyphAnimator.glyphAnimator.NewGlyphSet(glyphCount,CurrentWave.glyphCrossScreenTime);
        multiGlyphStartTime = Time.realtimeSinceStartup;
        isShowingMultiGlyph = true;
	}
    
    /// <summary>
    /// Enabling resets the swipe result and shows the hail glyph or the head move's glyph;
    /// disabling while a glyph is showing outside a hail counts as a missed swipe.
    /// </summary>
    public void EnableGlyph(bool enable) {
        if(enable) {
            
            swipeState = SwipeState.Idle;
            GlyphAnimator.glyphAnimator.DisableAll();
            if(waveState == WaveState.ArrowHail) {
                 GlyphAnimator.glyphAnimator.Initialize((GlyphAnimator.GlyphDirection)currentGlyph,CurrentWave.TotalTime);
            } else if(moveQueue.Count > 0) {
                currentGlyph = moveQueue.Peek().glyph;
                 GlyphAnimator.glyphAnimator.Initialize((GlyphAnimator.GlyphDirection)currentGlyph,CurrentWave.TotalTime);
            }
			glyphResults.Text = string.Empty;
            
        } else {
            // The penalty needs isShowingGlyph still true, so callers that count the swipe as
            // handled clear it first.
            if(isShowingGlyph && waveState != WaveState.ArrowHail) {
                GlyphAnimator.glyphAnimator.Fail();
                
                StatisticsManager.statisticsManager.waveStats.missedSwipes++;
                TakeDamage();
                SpawnLightningBolt();
                glyphResults.Text = glyphResultStrings.didntSwipe[UnityEngine.Random.Range(0,glyphResultStrings.didntSwipe.Length)];
                MoveGlyphText();
                lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
                swipeState = SwipeState.Idle;
                
                GameObject smear = Instantiate(bloodSmear,Vector3.zero,Quaternion.identity) as GameObject;
                smear.transform.position = new Vector3(UnityEngine.Random.Range(192f,280f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),UnityEngine.Random.Range(160f,224f) * (UnityEngine.Random.Range(0,2) == 1 ? +1 : -1),-995f);
                smear.transform.Rotate(0,0,UnityEngine.Random.Range(-30f, 30f),Space.World);
            }
        }
        isShowingGlyph = enable;
    }

    /// <summary>
    /// Updates glyph visuals for elapsed time, then classifies the current swipe.
    /// </summary>
    public SwipeState GetGlyphState() {
        
        // The glow falls from 1 at spawn to 0 at glyphEarlyTime and goes negative after.
        GlyphAnimator.glyphAnimator.FadeGlow((CurrentWave.glyphEarlyTime - (Time.time - lastBroSpawnTime)) / CurrentWave.glyphEarlyTime);
        
        // Blink rate steps up by band. Example: early 1, good 0.6, great 0.4 give good from 1 to
        // 1.6 s, great to 2 s, then the perfect rate.
        if(Time.time - lastBroSpawnTime > CurrentWave.glyphEarlyTime + CurrentWave.glyphGoodTime + CurrentWave.glyphGreatTime) {
            GlyphAnimator.glyphAnimator.Blink(CurrentWave.glyphPerfectBlinkRate);
        } else if(Time.time - lastBroSpawnTime > CurrentWave.glyphEarlyTime + CurrentWave.glyphGoodTime) {
            GlyphAnimator.glyphAnimator.Blink(CurrentWave.glyphGreatBlinkRate);    
        } else if(Time.time - lastBroSpawnTime > CurrentWave.glyphEarlyTime) {
            GlyphAnimator.glyphAnimator.Blink(CurrentWave.glyphGoodBlinkRate);
        }
        
        // A matching direction counts as Perfect, no swipe as Idle, and anything else as Fail.
        if((InputManager.SwipeType)currentSwipeType == (InputManager.SwipeType)currentGlyph) {
            return SwipeState.Perfect;
        } else if((InputManager.SwipeType)currentSwipeType == InputManager.SwipeType.None) {
            return SwipeState.Idle;
        } else {
            return SwipeState.Fail;
        }
        
    }
    
    /// <summary>
    /// Puts feedback text at a random lower-screen spot, tilted up to ±30°, at scale 5 for Update
    /// to shrink back.
    /// </summary>
    private void MoveGlyphText() {
        glyphResults.transform.localPosition = new Vector3(UnityEngine.Random.Range(-200f,200f),UnityEngine.Random.Range(-300f,-128f),27f);
        float rot = UnityEngine.Random.Range(-30f,30f);
        // A negative tilt is mapped into 0–360, e.g. −12 becomes 348.
        if(rot < 0) {
            glyphResults.transform.localEulerAngles = new Vector3(0,0,360+rot);
        } else {
            glyphResults.transform.localEulerAngles = new Vector3(0,0,rot);
        }
        glyphResults.transform.localScale = Vector3.one * 5f;
    }
    
    
    
    

    

    /// <summary>
    /// On the first run it shows the tutorial and stops time; Update then returns early until
    /// timeScale is raised again.
    /// </summary>
    private void TutorialPop() {
        if(!SaveState.SeenGameTutorial) {
            tutorialPopup.SetActive(true);
            Time.timeScale = 0;
            // The HUD labels get caption text; ProcessHudBar does not overwrite them while time is
            // stopped.
            waveText.Text = SaveState.txt["distance"];
            countdownText.Text = SaveState.txt["timer"];
            goldText.Text = SaveState.txt["gold"];
            StatisticsManager.statisticsManager.scoreText.Text = SaveState.txt["score"];
        }
    }
    /// <summary>
    /// Refreshes distance, timer and gold in the HUD, writing a label only when its text changes.
    /// </summary>
    private void ProcessHudBar() {
        
        if(Time.timeScale == 0) { return; }
        
        string text = string.Empty;
        
        // Distance updates every 120 frames, about 2 seconds at 60 fps.
        if(Time.frameCount % 120 == 0) {
            waveText.Text = Mathf.FloorToInt(heroController.DistanceTravelled).ToString() + "m";
        }
        
        // The clamp keeps negative remaining time from reaching SecondsToTime.
        text = SecondsToTime(Mathf.Clamp((int)waveTimeRemaining,0,66666));
		if(countdownText.Text != text) {
			countdownText.Text = text;
		}
        text = SaveState.gold.ToString();
		if(goldText.Text != text) {
			goldText.Text = text;
		}
    }
    
    /// <summary>
    /// Formats non-negative seconds as m:ss. Examples: 125 gives "2:05", 60 gives "1:00", 7 gives
    /// "0:07", and 45 gives "0:45".
    /// </summary>
    public static string SecondsToTime(int seconds) {
        
        if(seconds > 60) {
            int resultSeconds = seconds;
            int resultMinutes = 0;
            // Repeated subtraction splits off whole minutes: 61 becomes 1 minute and 1 second.
            while(resultSeconds >= 60) {
                resultSeconds -= 60;
                resultMinutes++;
            }
            if(resultSeconds == 0) {
                return resultMinutes.ToString() + ":00";
            } else if(resultSeconds < 10) {
                return resultMinutes.ToString() + ":0" + resultSeconds.ToString();
            } else {
                return resultMinutes.ToString() + ":" + resultSeconds.ToString();
            }
        } else {
            if(seconds == 60) {
                return 1 + ":00";
            } else if(seconds < 10) {
                return "0:0" + seconds.ToString();
            } else {
                return "0:" + seconds.ToString();
            }
        }
    }
    
    /// <summary>
    /// Adds to every kill counter and reports the no-damage streak.
    /// </summary>
    public void DudeKilled() {
        dudesKilled++;
        StatisticsManager.enemiesDefeated++;
        StatisticsManager.enemiesDefeatedNoRage++;
        StatisticsManager.enemiesDefeatedNoDamage++;
        SaveState.TotalInvadersKilled ++;
        InfGameCenter.i.KillXEnemies(StatisticsManager.enemiesDefeatedNoDamage);
        StatisticsManager.statisticsManager.waveStats.enemiesKilled++;
    }
    
    

    
    /// <summary>
    /// Spawns a random bolt prefab near the hero: x offset −15 to 20, at height 25 and depth 62.5.
    /// </summary>
    public void SpawnLightningBolt() {
        Instantiate(lightningBolts[UnityEngine.Random.Range(0,lightningBolts.Length)],
            new Vector3(Hero.hero.transform.position.x + UnityEngine.Random.Range(-15f,20f),25f,62.5f) ,Quaternion.identity);
    }
    
    
    /// <summary>
    /// Shakes the main camera's parent with iTween for 0.7 s in local space; when it completes,
    /// iTween calls StopShaking by name on this object.
    /// </summary>
    private void ShakeCamera() {
        Hashtable args = new Hashtable();
        args.Add("amount",Vector3.one * 2f);        
        args.Add("time",0.7f);
        args.Add("islocal",true);
        args.Add("oncompletetarget",gameObject);    
        args.Add("oncomplete","StopShaking");
        iTween.ShakeRotation(shakeMe.gameObject,args);
    }
    
    
    /// <summary>
    /// Resets the rotation the shake leaves behind.
    /// </summary>
    private void StopShaking() {
        shakeMe.localEulerAngles = Vector3.zero;
    }
    
    /// <summary>
    /// Builds the list from the three active quest slots, each wrapped at width 25; empty slots are
    /// skipped.
    /// </summary>
    private void InitializeQuestList() {
        string list = string.Empty;
        
        if(QuestManager.activeQuests[0] != null) {
            
            list = list + LoadScreen.WordWrap(QuestManager.activeQuests[0].questName,25) + "\n";
        }
        
        if(QuestManager.activeQuests[1] != null) {
            
            list = list + LoadScreen.WordWrap(QuestManager.activeQuests[1].questName,25) + "\n";
        }
        
        if(QuestManager.activeQuests[2] != null) {
            
            list = list + LoadScreen.WordWrap(QuestManager.activeQuests[2].questName,25);
        }
        initialQuestList.Text = list;
    }
	
    
    /// <summary>
    /// Removes moves[moveToDelete] by rebuilding the array; out-of-range indices do nothing.
    /// </summary>
    public void EditorDeleteMove() {
        if(moves.Length <= moveToDelete || moveToDelete < 0) {
            return;
        }
		string deletedMoveName = moves[moveToDelete].referenceName;
		List<WaveManagerMove> moveList = new List<WaveManagerMove>();
		foreach(WaveManagerMove move in moves) {
			moveList.Add(move);
		}
		
		// List.Remove drops the first matching entry only.
		moveList.Remove(moves[moveToDelete]);
        moves = new WaveManagerMove[moveList.Count];
        for(int i = 0; i < moveList.Count; i++) {
			moves[i] = moveList[i];
		}
		
    }
    
    /// <summary>
    /// Returns "NOMOVE" when the index is out of range.
    /// </summary>
    public string EditorGetMoveName() {
        if(moves.Length <= moveToDelete || moveToDelete < 0) {
            return "NOMOVE";
        }
        return moves[moveToDelete].referenceName;
    }

    /// <summary>
    /// Same rebuild as EditorDeleteMove, applied to comboMoves.
    /// </summary>
    public void EditorDeleteComboMove() {
        if(comboMoves.Length <= comboMoveToDelete || comboMoveToDelete < 0) {
            return;
        }
        string deletedMoveName = comboMoves[comboMoveToDelete].referenceName;
        List<WaveManagerMove> moveList = new List<WaveManagerMove>();
        foreach(WaveManagerMove move in comboMoves) {
            moveList.Add(move);
        }
		
        moveList.Remove(comboMoves[comboMoveToDelete]);
        comboMoves = new WaveManagerMove[moveList.Count];
        for(int i = 0; i < moveList.Count; i++) {
            comboMoves[i] = moveList[i];
        }
		
    }

    /// <summary>
    /// Returns "NOMOVE" when the index is out of range.
    /// </summary>
    public string EditorGetComboMoveName() {
        if(comboMoves.Length <= comboMoveToDelete || comboMoveToDelete < 0) {
            return "NOMOVE";
        }
        return comboMoves[comboMoveToDelete].referenceName;
    }

    /// <summary>
    /// Frame count at which the intro starts; the landing steps count frames from it.
    /// </summary>
    private int levelLoadFrame;
    
    /// <summary>
    /// Set once the landing clip plays; it drives the slow-motion, camera, dust and end-of-intro
    /// steps.
    /// </summary>
    private bool landing;
    
    private float landingStartTime;
    /// <summary>
    /// When set, the intro replays the landing instead of ending it.
    /// </summary>
    public bool landingDebugMode;
    
    public SquibSet landingEffect;
    public AudioClip landingSound;
    private bool squibStarted;
    /// <summary>
    /// Scaled seconds after the drop starts when the landing dust fires.
    /// </summary>
    public float squibStartTime = 1;
	
	public SquibSet resurrectionPartOne;
    public string resurrectionJoint = "Bip01";
	public SquibSet resurrectionPartTwo;
    /// <summary>
    /// Seconds between the two resurrection effect parts.
    /// </summary>
    public float partTwoDelay = 1f;
	public AudioClip resurrectionSound;
    public SquibSet healthPickup;
    public AudioClip healthPickupSound;
    public SquibSet ragePickup;
    public AudioClip ragePickupSound;
    public SquibSet rageEffect;
    public string rageEffectJoint = "Bip01";
    private float lastLightningStrikeTime;
    private float lightningStrikeGap;
    
    
    public Dragon dragon;
    
    /// <summary>
    /// Signals that the hero has caught up after the dragon; the HeadStart state polls the flag and
    /// then enters Combat.
    /// </summary>
    public void HeroUpToCameraAfterDragon()
    {
        heroDoneAfterDragon = true;
        
    }

    /// <summary>
    /// Set by HeroUpToCameraAfterDragon; ends the head start.
    /// </summary>
    private bool heroDoneAfterDragon;
    private Transform heroRoot;
    /// <summary>
    /// Makes MoveHeroAfterDragon run once per head start.
    /// </summary>
    private bool updatedHeroAfterDragon;
}
