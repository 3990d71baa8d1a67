/*
 * Builds the battle scene in code. Build registers the prefabs, creates each root with its
 * children and components, fills their fields, and links the hero controller, enemy manager, wave
 * manager and statistics to each other. Helper methods build the parallax layers, the screen
 * flashes and the HUD with its glyphs, tutorial and pause menu. Only at the end are the roots
 * switched on, in the order of the final list, and the wave manager handed to BattleLoot. Dragon,
 * QuestPopup and PauseMenu read their fields in Awake, so those fields must be set before their
 * root comes on.
 */
using UnityEngine;
using P = BattleParts;

// The battlefield scene, one layout for every battlefield, day and night: the objects the battle's
// scripts find or reference, their fields as the scene file set them, the PlayMaker wiring, and the
// objects activated in the order the scripts need (Unity's script execution order).
public static class BattleLayout {
	public static void Build(string sceneName) {
		BattlePrefabs.Register();
		// Night scenes share their day battlefield's resources: "Hills_night" becomes "Hills" for
		// the top bar, name plate and wind sound, while LevelInfo keeps the full scene name.
		string battlefield = sceneName.Replace("_night", "");

		// Camera rig: the scrolling manager moves CameraRoot after the hero, ShakeMe takes the shakes.
		GameObject cameraRoot = P.Root("CameraRoot", new Vector3(1.5f, 0, 0));
		GameObject shakeMe = P.Node("ShakeMe", cameraRoot, Vector3.zero);
		// Nine camera shots for MainSceneCamera; shotPositions must hold at least as many entries,
		// or the loop below runs past its end.
		Transform[] shots = new Transform[9];
		Vector3[] shotPositions = {
			new Vector3(0, 2, -10), new Vector3(-1, 1.5f, -6), new Vector3(1, 1, -5), new Vector3(2, 3, -8), new Vector3(-2, 1, -7),
			new Vector3(0, 6, -14), new Vector3(3, 1.5f, -6), new Vector3(-3, 2, -9), new Vector3(0, 6, -6) };
		for (int i = 0; i < shots.Length; i++) {
			shots[i] = P.Node("Shot" + i, shakeMe, shotPositions[i]).transform;
			// Shot 8, the high close one, tilts 45 degrees down and the rest 8 degrees; the camera
			// starts on shot 0's position and tilt.
			shots[i].localEulerAngles = new Vector3(i == 8 ? 45 : 8, 0, 0);
		}
		GameObject cameraObject = P.Node("Camera", shakeMe, shotPositions[0]);
		cameraObject.transform.localEulerAngles = shots[0].localEulerAngles;
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<AudioListener>();
		PlayMakerFSM cameraFsm = cameraObject.AddComponent<PlayMakerFSM>();
		MainSceneCamera mainSceneCamera = cameraObject.AddComponent<MainSceneCamera>();
		mainSceneCamera.shotAngles = shots;
		mainSceneCamera.bloodRage = P.Quad("BloodRage", cameraObject, new Vector3(0, 0, 2), true).gameObject;
		ScrollingManager scrolling = cameraRoot.AddComponent<ScrollingManager>();
		scrolling.cameraRoot = cameraRoot.transform;
		// The sky is a child of the camera root, so it travels with it.
		GameObject sky = P.Node("Sky", cameraRoot, new Vector3(0, 10, 80));
		SkyTint skyTint = sky.AddComponent<SkyTint>();
		skyTint.skyRenderers = new Renderer[] { P.Quad("SkyDome", sky, Vector3.zero, true), P.Quad("SkyClouds", sky, new Vector3(0, 5, -5), true) };
		scrolling.skyTint = skyTint;

		GameObject spawnPoint = P.Root("HeroSpawnPoint", Vector3.zero);
		scrolling.heroSpawnPoint = spawnPoint.transform;

		// Landscape strips: five in play ahead of the spawn, two waiting; loot spawns on each.
		GameObject landscapeRoot = P.Root("Landscapes", Vector3.zero);
		scrolling.landscapes = new LandscapeStrip[7];
		for (int i = 0; i < scrolling.landscapes.Length; i++) {
			// Strips start at x -10 and step by 10, matching landscapeWidth: strip 0 at -10, strip
			// 1 at 0 under the spawn, strip 6 at 50.
			GameObject strip = P.Node("Landscape" + i, landscapeRoot, new Vector3(i * 10f - 10f, 0, 0));
			P.Quad("Ground" + i, strip, Vector3.zero, true);
			// LandscapeStrip is a plain object, not a component; it is filled here and kept only
			// in the scrolling manager's array.
			LandscapeStrip ls = new LandscapeStrip { transform = strip.transform };
			// No rotatable tiles on these strips, given as an empty array rather than left unset.
			ls.rotatableTiles = new Transform[0];
			ls.vegetation = new Transform[] { P.Quad("Bush" + i, strip, new Vector3(3, 0, 4), true).transform };
			ls.solidProps = new Transform[] { P.Quad("Rock" + i, strip, new Vector3(-2, 0, 6), true).transform };
			// Two small loot spots and one large per strip, in local coordinates, so they move
			// with the strip.
			ls.lootSmallSpawn = new Transform[] { P.Node("LootSmallSpawn" + i + "a", strip, new Vector3(2, 0, -1)).transform, P.Node("LootSmallSpawn" + i + "b", strip, new Vector3(6, 0, -1)).transform };
			ls.lootLargeSpawn = new Transform[] { P.Node("LootLargeSpawn" + i, strip, new Vector3(4, 0, 1)).transform };
			scrolling.landscapes[i] = ls;
		}
		scrolling.landscapesToKeepInPlay = 5;
		scrolling.landscapeWidth = 10;
		// Small loot comes from purse, life potion and rage potion, large loot from chest, amphora
		// and orb; the chances below go with these lists.
		scrolling.lootSmallPrefabs = new GameObject[] { BattlePrefabs.Get("Purse"), BattlePrefabs.Get("LifePotion"), BattlePrefabs.Get("RagePotion") };
		scrolling.lootLargePrefabs = new GameObject[] { BattlePrefabs.Get("Chest"), BattlePrefabs.Get("Amphora"), BattlePrefabs.Get("Orb") };
		scrolling.lootSmallChance = 0.5f;
		scrolling.lootLargeChance = 0.1f;

		// Parallax layers face back (turned half round), so their pieces recycle forward past the camera.
		GameObject far = Parallax("ParallaxMountains", 0.8f, 40f, 30f);
		// Far mountains use multiplier 0.8, z 40 and 30-unit pieces; near hills use 0.4, z 20 and
		// 25-unit pieces. The array lists the far layer first.
		GameObject near = Parallax("ParallaxHills", 0.4f, 20f, 25f);
		scrolling.parallaxLayers = new ParallaxLayer[] { far.GetComponent<ParallaxLayer>(), near.GetComponent<ParallaxLayer>() };

		// The banner starts at x 50, the same as distanceInterval.
		GameObject banner = P.Root("DistanceBanner", new Vector3(50, 0, 3));
		P.Quad("DistanceBannerPost", banner, Vector3.zero, true);
		scrolling.distanceBanner = P.Text("DistanceBannerText", banner, new Vector3(0, 2, 0), "");
		scrolling.distanceInterval = 50;

		// Managers.
		GameObject enemyObject = P.Root("EnemyManager", Vector3.zero);
		EnemyManager enemyManager = enemyObject.AddComponent<EnemyManager>();
		// A single enemy prefab; its moves and combos come from BattleMoves.
		enemyManager.enemyPrefabs = new Enemy[] { BattlePrefabs.Get("Invader").GetComponent<Enemy>() };
		enemyManager.moveList = BattleMoves.EnemyMoves();
		enemyManager.multiMoveList = BattleMoves.ComboSets();
		enemyManager.baseRunSpeed = 4;

		GameObject beasts = P.Root("Beasts", new Vector3(-10, 3, 0));
		// These names are what Dragon.InitializeBeast matches; any other name falls back to the
		// first, Eagle. Dragon.Awake loops over this array, so the Beasts root has to be off when
		// Dragon is added, or Awake would run before the field is set.
		beasts.AddComponent<Dragon>().beasts = new GameObject[] {
			P.Quad("Eagle", beasts, Vector3.zero, true).gameObject, P.Quad("Griffin", beasts, Vector3.zero, true).gameObject,
			P.Quad("Dragon", beasts, Vector3.zero, true).gameObject };

		GameObject heroObject = P.Root("HeroController", Vector3.zero);
		HeroController heroController = heroObject.AddComponent<HeroController>();
		heroController.enemyManager = enemyManager;
		heroController.moveList = BattleMoves.HeroMoves();
		// The hero walks at 4 during waves and 6 between them; the enemies' base run speed above
		// is also 4.
		heroController.defaultWalkSpeed = 4;
		heroController.betweenWavesWalkSpeed = 6;

		GameObject waveDataObject = P.Root("WaveData", Vector3.zero);
		waveDataObject.AddComponent<WaveData>().waves = BattleMoves.Waves();

		// The HUD root sits 1000 units back on z, away from the battlefield, with its own camera,
		// which both the wave manager and UIManager get.
		GameObject hud = P.Root("HUDCamera", new Vector3(0, 0, -1000));
		Camera hudCamera = hud.AddComponent<Camera>();

		// What the PlayMaker FSMs did: screen flashes, the high score stamp, the death screen.
		GameObject effect = P.Root("PlaymakerEffect", Vector3.zero);
		PlayMakerFSM effectFsm = effect.AddComponent<PlayMakerFSM>();
		// Damage flashes red at half alpha for 0.3 seconds, life green for 0.4, and a swipe white
		// at 0.3 alpha for 0.15.
		effectFsm.Wire("Flash", Flash("DamageFlash", hud, new Color(0.8f, 0, 0, 0.5f), 0.3f), "Flash");
		effectFsm.Wire("LifeFlash", Flash("LifeFlash", hud, new Color(0, 0.8f, 0, 0.5f), 0.4f), "Flash");
		effectFsm.Wire("SwipeFlash", Flash("SwipeFlash", hud, new Color(1, 1, 1, 0.3f), 0.15f), "Flash");
		cameraFsm.Wire("HeroDeath", cameraObject, "LoadDeathscreen", 3f);

		GameObject music = P.Root("BattleMusic", Vector3.zero);
		AudioSource musicSource = music.AddComponent<AudioSource>();
		// A looping source that BattleMusic.Reset sets to the saved music volume and plays, and
		// that fades out once isDead is set.
		musicSource.clip = P.Sound("battleMusic");
		musicSource.loop = true;
		music.AddComponent<BattleMusic>();

		GameObject sounds = P.Root("SoundsAndEffects", Vector3.zero);
		sounds.AddComponent<AudioSource>();
		// SoundsAndEffects gets an AudioSource of its own, added first on the same object.
		SoundsAndEffects s = sounds.AddComponent<SoundsAndEffects>();
		s.metalSparkPrefab = BattlePrefabs.Get("MetalSpark");
		s.blankAudioPrefab = BattlePrefabs.Get("BlankAudio");
		s.metalClash = P.Sounds("metalClash", 2);
		s.swordOnShield = P.Sounds("swordOnShield", 3);
		s.fleshSlash = P.Sounds("fleshSlash", 3);
		s.SwordWhip = P.Sounds("swordWhip", 2);
		s.grunt = P.Sounds("grunt", 2);
		s.pain = P.Sounds("pain", 2);
		s.swipeGood = P.Sound("swipeGood");
		s.swipeMultiplier = P.Sound("swipeMultiplier");
		s.swipePerfect = P.Sound("swipePerfect");
		s.randomSwipes = P.Sounds("swipe", 3);
		s.randomPerfectSwipes = P.Sounds("perfectSwipe", 3);
		s.questComplete = P.Sound("questComplete");

		// FingerGestures watches the pointer (before the glyphs judge a swipe in the frame); InfSwipeGesture hands
		// its swipes to the wave manager.
		GameObject gestures = P.Root("FingerGestures", Vector3.zero);
		gestures.AddComponent<FingerGestures>();
		InfSwipeGesture swipes = gestures.AddComponent<InfSwipeGesture>();

		// The wave manager and the statistics manager share an object (the statistics read its rage effect).
		GameObject waveObject = P.Root("WaveManager", Vector3.zero);
		StatisticsManager stats = waveObject.AddComponent<StatisticsManager>();
		WaveManager wave = waveObject.AddComponent<WaveManager>();
		// The links run both ways: swipes, hero controller and enemy manager get the wave manager,
		// and the wave manager gets the hero controller and enemy manager back.
		swipes.waveManager = wave;
		heroController.waveManager = wave;
		enemyManager.waveManager = wave;
		wave.heroController = heroController;
		wave.enemyManager = enemyManager;
		wave.hudCamera = hudCamera;
		// One point of health, matching the two life meters built in Hud: index 1 is the full
		// heart and index 0 the broken one at none.
		wave.heroHealth = 1;
		wave.moves = BattleMoves.Moves();
		wave.comboMoves = BattleMoves.ComboMoves();
		wave.introDropData = BattleMoves.IntroDrop();
		wave.glyphResultStrings.immediateSwipe = new string[] { "QUICK!" };
		wave.glyphResultStrings.normalSwipe = new string[] { "GOOD" };
		// Great swipes hold two result words; quick and normal ones hold one each.
		wave.glyphResultStrings.greatSwipe = new string[] { "GREAT!", "NICE!" };
		wave.arrowsWarningHorn = P.Sound("arrowsWarningHorn");
		wave.arrowBreakSound = P.Sound("arrowBreak");
		wave.arrowSound = P.Sound("arrows");
		wave.arrowsPrefab = BattlePrefabs.Get("Arrows");
		wave.shieldArrowPrefab = BattlePrefabs.Get("ShieldArrow");
		wave.shieldArrowOffsets = new Vector3[0];
		wave.highScoreSound = P.Sound("highScore");
		wave.bloodSplatters = new GameObject[] { BattlePrefabs.Get("BloodSplatter1"), BattlePrefabs.Get("BloodSplatter2") };
		wave.bloodSmear = BattlePrefabs.Get("BloodSmear");
		wave.lightningBolts = new GameObject[] { BattlePrefabs.Get("LightningBolt1"), BattlePrefabs.Get("LightningBolt2") };
		wave.shatterSound = P.Sound("shatter");
		wave.landingEffect = P.Squib("LandingDust", waveObject, 2);
		wave.landingSound = P.Sound("landing");
		wave.resurrectionPartOne = P.Squib("ResurrectionGlow", waveObject, 1);
		wave.resurrectionPartTwo = P.Squib("ResurrectionBurst", waveObject, 1);
		wave.resurrectionSound = P.Sound("resurrection");
		wave.healthPickup = P.Squib("HealthPickup", waveObject, 1);
		wave.healthPickupSound = P.Sound("healthPickup");
		wave.ragePickup = P.Squib("RagePickup", waveObject, 1);
		wave.ragePickupSound = P.Sound("ragePickup");
		wave.rageEffect = P.Squib("RageFlames", waveObject, 2);
		stats.scoreData = new StatisticsManager.ScoreData();
		stats.victorySound = P.Sound("victory");
		stats.nextLineSound = P.Sound("nextLine");
		// The rage loop plays from its own AudioSource on the shared wave object, not from the
		// SoundsAndEffects source.
		stats.rageSoundLoop = waveObject.AddComponent<AudioSource>();
		stats.rageSoundLoop.clip = P.Sound("rageLoop");
		stats.rageSoundLoop.loop = true;

		// Runs after the wave and statistics fields above and fills their HUD fields: texts,
		// meters, glyphs and tutorial.
		Hud(hud, hudCamera, wave, stats, effectFsm);

		GameObject levelInfo = P.Root("LevelInfo", Vector3.zero);
		LevelInfo info = levelInfo.AddComponent<LevelInfo>();
		info.levelName = sceneName;
		// Resources.Load gives null for a battlefield without these materials, and the as-cast
		// keeps it null.
		info.topBar = Resources.Load("LevelInfo/" + battlefield + "TopBar", typeof(Material)) as Material;
		info.namePlate = Resources.Load("LevelInfo/" + battlefield + "NamePlate", typeof(Material)) as Material;

		GameObject ambience = P.Root("Ambience", Vector3.zero);
		SoundObjectAutoLoop loop = ambience.AddComponent<SoundObjectAutoLoop>();
		// The wind sound is named after the day battlefield and plays at half volume.
		loop.clip = P.Sound(battlefield + "Wind");
		loop.volume = 0.5f;
		loop.playTime = 6;
		loop.delayTime = 4;

		// Awake order: camera and scrolling, ground, invaders, beast, then the hero controller (it brings the
		// hero and reads the save), wave data, what the wave manager finds, the wave manager, the HUD.
		foreach (GameObject go in new GameObject[] { cameraRoot, spawnPoint, landscapeRoot, far, near, banner, enemyObject, beasts,
			heroObject, waveDataObject, effect, music, sounds, waveObject, hud, gestures, levelInfo, ambience }) {
			// SetActive changes only the root's own flag; each child keeps the active flag it was
			// built with.
			go.SetActive(true);
		}
		// Runs once every root is on, so BattleLoot gets a wave manager whose object is already
		// active.
		BattleLoot.Build(wave);
	}

	static GameObject Parallax(string name, float speed, float z, float pieceSize) {
		// Turned half round, local -x points to world +x: with pieceSize 30 the root sits at x
		// -30, and pieces 0 to 5 land at world x -30, 0, 30, 60, 90 and 120.
		GameObject go = P.Root(name, new Vector3(-pieceSize, 4, z));
		go.transform.eulerAngles = new Vector3(0, 180, 0);
		ParallaxLayer layer = go.AddComponent<ParallaxLayer>();
		layer.speedMultiplier = speed;
		layer.pieceSize = pieceSize;
		layer.pieces = new Transform[6];
		for (int i = 0; i < layer.pieces.Length; i++) {
			layer.pieces[i] = P.Quad(name + "Piece" + i, go, new Vector3(-i * pieceSize, 0, 0), true).transform;
		}
		return go;
	}

	static GameObject Flash(string name, GameObject hud, Color color, float length) {
		// The overlay is a child of the HUD, 10 units along z; the returned object is what the
		// effect FSM is wired to.
		Renderer overlay = P.Quad(name, hud, new Vector3(0, 0, 10), false);
		ScreenFlash flash = overlay.gameObject.AddComponent<ScreenFlash>();
		flash.overlay = overlay;
		flash.color = color;
		flash.length = length;
		return overlay.gameObject;
	}

	// The HUD: a camera of its own with the texts, meters, glyphs, the tutorial and the pause menu.
	static void Hud(GameObject hud, Camera hudCamera, WaveManager wave, StatisticsManager stats, PlayMakerFSM effectFsm) {
		UIManager ui = hud.AddComponent<UIManager>();
		// Two camera settings: the HUD camera and an entry left at its defaults.
		ui.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = hudCamera }, new EZCameraSettings() };

		GameObject topBar = P.Quad("TopBar", hud, new Vector3(0, 352, 20), true).gameObject;
		topBar.AddComponent<HudBar>();
		P.Quad("Name Plate", topBar, new Vector3(-380, 0, -1), true);
		// Label and value pairs along the top bar, each value 70 units right of its label:
		// distance -250/-170, timer -60/10, gold 120/190, score 290/360.
		Label("DistanceLabel", topBar, -250, "distance");
		wave.waveText = P.Text("DistanceText", topBar, new Vector3(-170, 0, -1), "0m");
		Label("TimerLabel", topBar, -60, "timer");
		wave.countdownText = P.Text("TimerText", topBar, new Vector3(10, 0, -1), "");
		Label("GoldLabel", topBar, 120, "gold");
		wave.goldText = P.Text("GoldText", topBar, new Vector3(190, 0, -1), "");
		// The wave manager and the statistics write the same gold text.
		stats.goldText = wave.goldText;
		Label("ScoreLabel", topBar, 290, "score");
		stats.scoreText = P.Text("ScoreText", topBar, new Vector3(360, 0, -1), "0");
		stats.rageText = P.Text("RageText", hud, new Vector3(-440, 200, 0), "");
		// The score effect sits on the score text, one unit nearer on z, with emission off.
		stats.scoreEffect = P.Node("ScoreEffect", topBar, new Vector3(360, 0, -2)).AddComponent<ParticleSystem>();
		stats.scoreEffect.enableEmission = false;
		stats.scorePopupLocation = P.Node("ScorePopupLocation", hud, new Vector3(0, 150, 0)).transform;
		GameObject popups = P.Node("ScorePopups", hud, Vector3.zero);
		// Parked at z 5555 like the glyph templates; this object is the score popup prefab
		// StatisticsManager gets.
		stats.scorePopupPrefab = P.Text("ScorePopup", popups, new Vector3(0, 0, 5555), "").gameObject.AddComponent<ScorePopup>();

		wave.mapNameText = P.Text("MapNameText", hud, new Vector3(0, 300, 0), "");
		wave.invadersKilledText = P.Text("InvadersKilledText", hud, new Vector3(0, 260, 0), "");
		wave.glyphResults = P.Text("GlyphResults", hud, new Vector3(0, -200, 27), "");
		wave.initialQuestList = P.Text("QuestList", hud, new Vector3(-300, 150, 0), "");
		P.Shown(wave.initialQuestList.gameObject, true);

		GameObject questPopupObject = P.Node("QuestPopup", hud, new Vector3(0, 100, 0));
		questPopupObject.AddComponent<SpriteText>();
		// QuestPopup.Awake clears popupText, so this field must be set before the HUD root comes
		// on at the end of Build.
		questPopupObject.AddComponent<QuestPopup>().popupText = questPopupObject.GetComponent<SpriteText>();

		GameObject stamp = P.Node("HighScoreStamp", hud, new Vector3(300, 200, 0));
		Renderer stampRenderer = P.Shown(stamp, false);
		wave.highScoreStamp = stamp.AddComponent<PlayMakerFSM>();
		ScreenFlash stampShow = stamp.AddComponent<ScreenFlash>();
		stampShow.overlay = stampRenderer;
		stampShow.length = 2f;
		// The stamp's FSM becomes the wave manager's highScoreStamp; its ScreenFlash drives the
		// stamp renderer with a length of 2.
		wave.highScoreStamp.Wire("Score", stamp, "Flash");

		// Life meters: [0] the broken heart at no health, [1] the full one.
		GameObject life = P.Node("LifeMeters", hud, new Vector3(-440, 300, 0));
		// Anchored to the left side; the pause button's AnchorToSide keeps its default.
		life.AddComponent<AnchorToSide>().anchorLeft = true;
		wave.lifeMeters = new Renderer[] { P.Quad("LifeMeterBroken", life, Vector3.zero, false), P.Quad("LifeMeterFull", life, Vector3.zero, true) };
		// The ankh and the shatter emitter share the life meters' spot.
		wave.lifeMeterAnkh = P.Quad("LifeMeterAnkh", life, Vector3.zero, false);
		wave.lifeMeterShatter = P.Emitter("LifeMeterShatter", life, Vector3.zero);

		Renderer rageBorder = P.Quad("RageMeterBorder", life, new Vector3(0, -80, 0), true);
		// The rage meter sits inside its border, 80 units under the life meters; the rage ball
		// aims at this transform.
		GameObject rageMeter = P.Node("RageMeter", rageBorder.gameObject, Vector3.zero);
		P.Shown(rageMeter, true);
		stats.rageMeterGraphic = rageMeter.AddComponent<Sprite>();
		GameObject rageBall = P.Node("RageBall", hud, Vector3.zero);
		rageBall.AddComponent<ParticleRenderer>().enabled = false;
		wave.rageBall = rageBall.AddComponent<RageBall>();
		wave.rageBall.target = rageMeter.transform;

		GameObject victory = P.Node("VictoryText", hud, new Vector3(0, 120, 0));
		victory.AddComponent<SpriteText>().Text = "VICTORY";
		stats.victoryText = victory;
		// Both backgrounds are children of the victory text, so they move with it; the two stat
		// texts hang on the HUD itself.
		stats.waveStatsBg1 = P.Quad("WaveStatsBg1", victory, new Vector3(-150, -120, 5), true);
		stats.waveStatsBg2 = P.Quad("WaveStatsBg2", victory, new Vector3(150, -120, 5), true);
		stats.waveStatsLeft = P.Text("WaveStatsLeft", hud, new Vector3(-150, 0, 0), "");
		stats.waveStatsRight = P.Text("WaveStatsRight", hud, new Vector3(150, 0, 0), "");

		Glyphs(hud, wave, effectFsm);
		Tutorial(hud, wave);

		GameObject pauseObject = P.Node("PauseMenu", hud, Vector3.zero);
		// PauseMenu.Awake hides pausePanel only if it is set, so the assignment below has to land
		// before the HUD root wakes.
		PauseMenu pause = pauseObject.AddComponent<PauseMenu>();
		GameObject pauseButton = P.Quad("PauseButton", hud, new Vector3(470, 300, 0), true).gameObject;
		pauseButton.AddComponent<AnchorToSide>();
		Button(pauseButton, pause, "PauseButton");
		pause.pausePanel = P.Node("PausePanel", hud, new Vector3(0, 0, -5));
		P.Shown(pause.pausePanel, true);
		pause.pausePanel.AddComponent<SpriteText>().Text = "PAUSED";
		// Resume calls the same toggle as the pause button; through Host it can be tapped only
		// while the panel is active, since Find skips inactive objects.
		Button(P.Text("ResumeButton", pause.pausePanel, new Vector3(0, -100, -1), "RESUME").gameObject, pause, "PauseButton");
	}

	static void Label(string name, GameObject parent, float x, string key) {
		LocalizedString l = P.Text(name, parent, new Vector3(x, 0, -1), "").gameObject.AddComponent<LocalizedString>();
		// The key goes into the index field; the SpriteText starts empty.
		l.index = key;
		l.allCaps = true;
	}

	/// <summary>
	/// Binds by method name as a string, so renaming PauseButton, TappedSkull or TappedBackground
	/// means changing the strings passed here.
	/// </summary>
	static UIButton3D Button(GameObject go, MonoBehaviour script, string method) {
		UIButton3D b = go.AddComponent<UIButton3D>();
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	// The glyphs: the old single-glyph animator (arrows to fade and blink) and the new one that sends
	// copies of its templates across the screen.
	static void Glyphs(GameObject hud, WaveManager wave, PlayMakerFSM effectFsm) {
		GameObject old = P.Node("GlyphAnimator", hud, new Vector3(0, -50, 0));
		// The old animator gets twelve renderers: fail, normal and glow for each of the four
		// directions.
		GlyphAnimator g = old.AddComponent<GlyphAnimator>();
		g.upFail = P.Quad("OldGlyphUpFail", old, Vector3.zero, false);
		g.upNormal = P.Quad("OldGlyphUp", old, Vector3.zero, false);
		g.upGlow = P.Quad("OldGlyphUpGlow", old, Vector3.zero, false);
		g.downFail = P.Quad("OldGlyphDownFail", old, Vector3.zero, false);
		g.downNormal = P.Quad("OldGlyphDown", old, Vector3.zero, false);
		g.downGlow = P.Quad("OldGlyphDownGlow", old, Vector3.zero, false);
		g.leftFail = P.Quad("OldGlyphLeftFail", old, Vector3.zero, false);
		g.leftNormal = P.Quad("OldGlyphLeft", old, Vector3.zero, false);
		g.leftGlow = P.Quad("OldGlyphLeftGlow", old, Vector3.zero, false);
		g.rightFail = P.Quad("OldGlyphRightFail", old, Vector3.zero, false);
		g.rightNormal = P.Quad("OldGlyphRight", old, Vector3.zero, false);
		g.rightGlow = P.Quad("OldGlyphRightGlow", old, Vector3.zero, false);

		GameObject multi = P.Node("Glyphs", hud, new Vector3(0, -250, 0));
		NewGlyphAnimator n = multi.AddComponent<NewGlyphAnimator>();
		n.waveManager = wave;
		n.playmakerEffect = effectFsm;
		// Templates are parked at z 5555; each direction has a plain missed glyph and a normal one
		// with a burst, and none has a glow.
		GameObject templates = P.Node("GlyphTemplates", multi, new Vector3(0, 0, 5555));
		n.upFail = P.Quad("GlyphUpMissed", templates, Vector3.zero, false);
		n.upNormal = GlyphTemplate("GlyphUp", templates);
		n.downFail = P.Quad("GlyphDownMissed", templates, Vector3.zero, false);
		n.downNormal = GlyphTemplate("GlyphDown", templates);
		n.leftFail = P.Quad("GlyphLeftMissed", templates, Vector3.zero, false);
		n.leftNormal = GlyphTemplate("GlyphLeft", templates);
		n.rightFail = P.Quad("GlyphRightMissed", templates, Vector3.zero, false);
		n.rightNormal = GlyphTemplate("GlyphRight", templates);
	}

	static Renderer GlyphTemplate(string name, GameObject parent) {
		Renderer r = P.Quad(name, parent, Vector3.zero, false);
		// The burst is a child of the glyph, so each copy of a template brings its own; its
		// particle renderer starts off, and GlyphParticles holds it.
		GameObject burst = P.Emitter(name + "Burst", r.gameObject, Vector3.zero).gameObject;
		ParticleRenderer pr = burst.GetComponent<ParticleRenderer>();
		pr.enabled = false;
		r.gameObject.AddComponent<GlyphParticles>().burst = pr;
		return r;
	}

	// The swipe tutorial: a finger shows the four swipes; tapping the background goes on, the skull
	// toggles whether it shows again.
	static void Tutorial(GameObject hud, WaveManager wave) {
		GameObject go = P.Node("SwipeTutorial", hud, new Vector3(0, 0, -10));
		P.Shown(go, true);
		SwipeTutorial t = go.AddComponent<SwipeTutorial>();
		t.finger = P.Quad("TutorialFinger", go, new Vector3(0, 0, -2), true).transform;
		// Each swipe arrow sits 50 units on the side opposite its direction: up at y -50, right at
		// x -50.
		t.swipeUp = P.Quad("TutorialSwipeUp", go, new Vector3(0, -50, -1), false);
		t.swipeDown = P.Quad("TutorialSwipeDown", go, new Vector3(0, 50, -1), false);
		t.swipeLeft = P.Quad("TutorialSwipeLeft", go, new Vector3(50, 0, -1), false);
		t.swipeRight = P.Quad("TutorialSwipeRight", go, new Vector3(-50, 0, -1), false);
		// All four shields share x -250.
		t.shieldUp = P.Quad("TutorialShieldUp", go, new Vector3(-250, 0, -1), false);
		t.shieldDown = P.Quad("TutorialShieldDown", go, new Vector3(-250, 0, -1), false);
		t.shieldLeft = P.Quad("TutorialShieldLeft", go, new Vector3(-250, 0, -1), false);
		t.shieldRight = P.Quad("TutorialShieldRight", go, new Vector3(-250, 0, -1), false);
		t.tapToContinue = P.Quad("TutorialTapToContinue", go, new Vector3(0, -250, -1), false);
		t.fingerSpeed = 100;
		Renderer skull = P.Quad("TutorialSkull", go, new Vector3(350, -250, -1), true);
		t.skullBackground = skull;
		// The skull and the panel itself are both buttons: through Host, "tap TutorialSkull" and
		// "tap SwipeTutorial".
		Button(skull.gameObject, t, "TappedSkull");
		Button(go, t, "TappedBackground");
		wave.tutorialPopup = go;
	}
}
