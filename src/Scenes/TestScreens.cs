/*
 * Builds small test scenes in code, chosen by name when SceneLoader finds no other match. Every
 * object made through Make starts inactive and is recorded in made. Once a screen's builder has
 * set all fields, Build activates the recorded objects in creation order, so components wake with
 * their references in place. MultiGlyph and MovePreview first build the CrowsLanding battle, whose
 * objects are not recorded here, and MultiGlyph activates its own objects early. An unknown name
 * returns false.
 */
using System.Collections.Generic;
using UnityEngine;

// The code's own test screens: a small scene each, holding just what its components need.
// Objects are made inactive, filled in, then woken in the order they were made (parents first).
public static class TestScreens {
	/// <summary>
	/// Reset by each Build call and filled by Make.
	/// </summary>
	static List<GameObject> made;

	public static bool Build(string sceneName) {
		made = new List<GameObject>();
		switch (sceneName) {
		case "AnimTestScreen": AnimTest(); break;
		case "KillCam": KillCamScreen(); break;
		case "ShowMove": ShowMove(); break;
		case "StressTestScreen": StressTest(); break;
		case "TiledScrolling": TiledScrolling(); break;
		case "ScrollingScene": ScrollingScene(); break;
		case "SwipeReader": SwipeReaderScreen(); break;
		case "SwipeInput": SwipeInput(); break;
		case "MovePreview": MovePreview(); break;
		case "MultiGlyph": BattleLayout.Build("CrowsLanding"); MultiGlyph(); break;
		// This returns before any activation; made is still empty then.
		default: return false;
		}
		// Parents are made before their children, so each parent is already active when its
		// children wake.
		foreach (GameObject go in made) go.SetActive(true);
		return true;
	}

	// An object of the scene, asleep until Build wakes it.
	static GameObject Make(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		// The object is switched off before any component is added, so no component added later
		// runs Awake until Build activates it.
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		made.Add(go);
		return go;
	}

	// An object that shows something (its renderer on).
	static GameObject Shown(string name, Transform parent, Vector3 localPosition) {
		GameObject go = Make(name, parent, localPosition);
		// Only a MeshRenderer is added, with no material assigned.
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// A hero facing +x (his forward) with a root bone one unit ahead, where a clip would leave it.
	static Animation Hero(string name, string clips) {
		GameObject hero = Shown(name, null, Vector3.zero);
		// A 90-degree turn about y points local +z at world +x, so Bip01 at local (0, 0, 1) ends
		// one unit along world +x.
		hero.transform.eulerAngles = new Vector3(0, 90, 0);
		Make("Bip01", hero.transform, new Vector3(0, 0, 1));
		return BattleParts.Clips(hero, clips);
	}

	static void AnimTest() {
		// This sets up the hero and an invader three units along x; the screen gets the hero's
		// Animation and its Bip01, which Hero created.
		Make("Camera", null, new Vector3(0, 2, -10)).AddComponent<Camera>();
		Animation hero = Hero("Hero", "fightingStance:1,doubleParrySlash1:1.5");
		AnimTestScreen screen = Make("AnimTestScreen", null, Vector3.zero).AddComponent<AnimTestScreen>();
		screen.hero = hero;
		screen.bip = hero.transform.Find("Bip01");
		GameObject invader = Shown("Invader", null, new Vector3(3, 0, 0));
		BattleParts.Clips(invader, "doubleparryslash:1.5");
		invader.AddComponent<TempInvader>();
	}

	static void KillCamScreen() {
		GameObject cam = Make("KillCam", null, new Vector3(0, 2, -10));
		cam.AddComponent<Camera>();
		Animation anim = BattleParts.Clips(cam, "killAnimation0:2,killAnimation1:2");
		// What the kill clips' events call: slow motion over the blow, then the next kill shot.
		for (int i = 0; i < 2; i++) {
			AnimationClip clip = anim["killAnimation" + i].clip;
			// Clip 0 sets speed 0.25 at 0.5 s and back to 1 at 1.5 s, then at 2 s calls
			// PlayKillAnimation(1); clip 1 ends with PlayKillAnimation(0), so the two alternate.
			clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "SetGameSpeed", floatParameter = 0.25f });
			clip.AddEvent(new AnimationEvent { time = 1.5f, functionName = "SetGameSpeed", floatParameter = 1 });
			clip.AddEvent(new AnimationEvent { time = 2, functionName = "PlayKillAnimation", intParameter = 1 - i });
		}
		// KillCam goes on the same object as the Animation whose clip events call its methods.
		cam.AddComponent<KillCam>();
		Hero("Hero", "fightingStance:1");
	}

	static void ShowMove() {
		// Each of the two objects gets a renderer and one script, with nothing else set.
		Shown("Mover", null, Vector3.zero).AddComponent<Move>();
		Shown("ShowMover", null, Vector3.zero).AddComponent<AS_showMove>();
	}

	static GameObject[] Row(string name, int count, float y) {
		GameObject[] row = new GameObject[count];
		// Objects are placed 2 apart along x from 0, at height y and z 5; Row("Enemy", 3, 0) gives
		// x 0, 2 and 4.
		for (int i = 0; i < count; i++) row[i] = Shown(name + i, null, new Vector3(i * 2, y, 5));
		return row;
	}

	static void StressTest() {
		GameObject bloodRage = Shown("BloodRage", null, Vector3.zero);
		Transform shots = Make("ShotAngles", null, Vector3.zero).transform;
		Transform[] shotAngles = new Transform[9];
		// Shot i sits at (0, 2 + i, -10 - i), so Shot8 is at (0, 10, -18).
		for (int i = 0; i < 9; i++) shotAngles[i] = Make("Shot" + i, shots, new Vector3(0, 2 + i, -10 - i)).transform;
		// The camera starts at Shot0; its parent is at the origin, so local and world positions
		// agree.
		GameObject cam = Make("MainCamera", null, shotAngles[0].localPosition);
		cam.AddComponent<Camera>();
		MobileBloom bloom = cam.AddComponent<MobileBloom>();
		MainSceneCamera msc = cam.AddComponent<MainSceneCamera>();
		msc.bloodRage = bloodRage;
		msc.shotAngles = shotAngles;
		Animation player = BattleParts.Clips(Shown("Player", null, Vector3.zero), "fightingStance:1,battleWalk1:1,doubleParrySlash1:1.5");

		GameObject[] badBros = Row("Enemy", 3, 0), particles = Row("Particles", 2, 2);
		GameObject[] propsTransparent = Row("PropT", 2, 4), propsOpaque = Row("PropO", 2, 6);

		GameObject fps = Make("FPSCounter", null, Vector3.zero);
		fps.AddComponent<SpriteText>();
		fps.AddComponent<FPSCounter>();
		StressTestScreen screen = Make("StressTestScreen", null, Vector3.zero).AddComponent<StressTestScreen>();
		// A blank GUISkin is made at run time.
		screen.skin = ScriptableObject.CreateInstance<GUISkin>();
		screen.badBros = badBros;
		screen.particles = particles;
		screen.propsTransparent = propsTransparent;
		screen.propsOpaque = propsOpaque;
		screen.camera3D = cam.transform;
		// The screen gets only the first three shot angles, while MainSceneCamera gets all nine.
		screen.cameraAngles = new Transform[] { shotAngles[0], shotAngles[1], shotAngles[2] };
		screen.playerAnims = player;
		screen.bloom = bloom;
		screen.bloodRage = bloodRage;

		UIButton3D button = Shown("ToggleSliders", null, new Vector3(0, -3, 0)).AddComponent<UIButton3D>();
		button.scriptWithMethodToInvoke = screen;
		// The button calls StressTestScreen.ToggleSliders by name.
		button.methodToInvoke = "ToggleSliders";
	}

	static void TiledScrolling() {
		GameObject root = Make("CameraRoot", null, new Vector3(1.5f, 2, -10));
		Make("Camera", root.transform, Vector3.zero).AddComponent<Camera>();
		Animation hero = Hero("Hero", "fightingStance:1,doubleParrySlash1:1.5");
		LandscapeStrip[] strips = new LandscapeStrip[7];
		for (int i = 0; i < strips.Length; i++) {
			strips[i] = new LandscapeStrip();
			// Strips 0 to 4 lie 10 apart, at x 0 to 40; strips 5 and 6 start at x -100, well
			// behind the others.
			strips[i].transform = Shown("Strip" + i, null, new Vector3(i < 5 ? i * 10 : -100, 0, 0)).transform;
			// Every list of a strip is an empty array rather than null.
			strips[i].rotatableTiles = new Transform[0];
			strips[i].vegetation = new Transform[0];
			strips[i].solidProps = new Transform[0];
			strips[i].lootSmallSpawn = new Transform[0];
			strips[i].lootLargeSpawn = new Transform[0];
		}
		// The manager sits on the camera root, which it is also given as cameraRoot.
		TiledScrollingManager manager = root.AddComponent<TiledScrollingManager>();
		manager.cameraRoot = root.transform;
		manager.landscapes = strips;
		manager.moveSpeed = 5;
		manager.hero = hero;
		manager.bip = hero.transform.Find("Bip01");
		manager.sky = Shown("Sky", null, new Vector3(0, 20, 50)).transform;
	}

	// Three grounds of a layer, the third one behind the first (the order the manager cycles them in).
	static Transform[] Grounds(string name, float width) {
		Transform[] grounds = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// For width 20 the grounds sit at x 0, 20 and -20, each scaled 20 by 20.
			grounds[i] = Shown(name + i, null, new Vector3(i == 2 ? -width : i * width, 0, 0)).transform;
			grounds[i].localScale = new Vector3(width, 1, width);
		}
		return grounds;
	}

	static RandomizedProp[] Props(string name, Transform ground) {
		RandomizedProp[] props = new RandomizedProp[2];
		for (int i = 0; i < props.Length; i++) {
			props[i] = Shown(name + i, ground, Vector3.zero).AddComponent<RandomizedProp>();
			// Each ground gets two props as its children, with maxRotation 360 about y, maxHeight
			// 0.1 and radius 0.05.
			props[i].maxRotation = new Vector3(0, 360, 0);
			props[i].maxHeight = 0.1f;
			props[i].radius = 0.05f;
		}
		return props;
	}

	static void ScrollingScene() {
		GameObject root = Make("CameraRoot", null, Vector3.zero);
		Make("Camera", root.transform, new Vector3(0, 2, -10)).AddComponent<Camera>();
		// The grounds are only recycled forwards: the camera never turns back.
		root.AddComponent<AS_showMove>().xStop2 = float.PositiveInfinity;
		Transform[] landscapes = new Transform[3];
		// The landscapes sit at x 0, 10 and -10, 100 units back; the near, mid and far grounds are
		// 10, 20 and 40 wide.
		for (int i = 0; i < 3; i++) landscapes[i] = Shown("Landscape" + i, null, new Vector3(i == 2 ? -10 : i * 10, 0, 100)).transform;
		Transform[] near = Grounds("Nearground", 10);
		Transform[] mid = Grounds("Midground", 20);
		Transform[] far = Grounds("Farground", 40);
		ScrollingSceneManager manager = Make("ScrollingSceneManager", null, Vector3.zero).AddComponent<ScrollingSceneManager>();
		manager.cameraRoot = root.transform;
		manager.landscapes = landscapes;
		manager.neargrounds = near;
		// Props go on the current, forward and backward grounds (indices 0, 1 and 2); the far
		// grounds get none.
		manager.neargroundProps = Props("NearProp", near[0]);
		manager.neargroundPropsForward = Props("NearPropF", near[1]);
		manager.neargroundPropsBackward = Props("NearPropB", near[2]);
		manager.neargroundPropAbsMax = new Vector3(0.5f, 0, 0.5f);
		manager.midgrounds = mid;
		manager.midgroundProps = Props("MidProp", mid[0]);
		manager.midgroundPropsForward = Props("MidPropF", mid[1]);
		manager.midgroundPropsBackward = Props("MidPropB", mid[2]);
		manager.midgroundPropAbsMax = new Vector3(0.5f, 0, 0.5f);
		manager.fargrounds = far;
	}

	static SwipePattern Pattern(Transform parent, string name, params float[] angles) {
		SwipePattern pattern = Make(name, parent, Vector3.zero).AddComponent<SwipePattern>();
		pattern.referenceName = name;
		// Angles come in pairs, one line per pair, so an odd last angle is dropped. "Right" gives
		// one line from 330 to 30 degrees, and "RightThenDown" adds a second from 240 to 300.
		pattern.swipeLines = new SwipePattern.SwipeLine[angles.Length / 2];
		for (int i = 0; i < pattern.swipeLines.Length; i++) {
			// Every line has a minimumDistance of 300.
			pattern.swipeLines[i] = new SwipePattern.SwipeLine { minimumDistance = 300, minimumAngle = angles[2 * i], maximumAngle = angles[2 * i + 1] };
		}
		return pattern;
	}

	static void SwipeReaderScreen() {
		Camera camera = Make("Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
		// The overlord's swipe result; its battle is not in this scene, so it stays asleep.
		GameObject overlord = new GameObject("WaveManager");
		overlord.SetActive(false);
		Transform patterns = Make("SwipePatterns", null, Vector3.zero).transform;
		GameObject cursor = Shown("Cursor", null, Vector3.zero);
		SwipeReader reader = Make("SwipeReader", null, Vector3.zero).AddComponent<SwipeReader>();
		reader.swipePatterns = new SwipePattern[] { Pattern(patterns, "Right", 330, 30), Pattern(patterns, "RightThenDown", 330, 30, 240, 300) };
		// The turning pattern: one drag right then down passes, a straight one does not.
		reader.currentSwipePattern = reader.swipePatterns[1];
		// The reader starts on the first line of that pattern.
		reader.swipeState = SwipeReader.SwipeState.FirstLine;
		reader.waveManager = overlord.AddComponent<WaveManager>();
		reader.cursor = cursor.AddComponent<TrailRenderer>();
		// otherCamera is the screen's only camera.
		reader.otherCamera = camera;
	}

	static void SwipeInput() {
		Make("Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
		GameObject root = Make("SwipeInput", null, Vector3.zero);
		// Swipe, SwipeQueue, the cursor and the Swiped text all sit under this one root.
		root.AddComponent<Swipe>();
		root.AddComponent<SwipeQueue>();
		GameObject cursor = Make("Cursor", root.transform, Vector3.zero);
		cursor.AddComponent<TrailRenderer>().time = 0.5f;
		cursor.AddComponent<ParticleEmitter>();
		cursor.AddComponent<Cursor>().cursorObject = Shown("CursorSprite", root.transform, Vector3.zero).transform;
		// SpriteText is added before SwipedText, which reads it with GetComponent.
		Make("Swiped", root.transform, Vector3.zero).AddComponent<SpriteText>().gameObject.AddComponent<SwipedText>();
	}

	// The battle with WaveManager.previewMove set, as a scene set it to preview the first move.
	static void MovePreview() {
		// FindObjectOfType only finds active objects, so this relies on the battle's WaveManager
		// being active once BattleLayout.Build returns.
		BattleLayout.Build("CrowsLanding");
		((WaveManager)Object.FindObjectOfType(typeof(WaveManager))).previewMove = 0;
	}

	static Renderer GlyphTemplate(string name, Transform parent) {
		GameObject go = Make(name, parent, Vector3.zero);
		go.AddComponent<Sprite>();
		Renderer r = go.AddComponent<MeshRenderer>();
		// Each template gets its own Transparent/Diffuse material named after it, and its renderer
		// starts disabled.
		r.material = new Material(Shader.Find("Transparent/Diffuse")) { name = name };
		r.enabled = false;
		return r;
	}

	// The older multi-glyph set on the battle's HUD: a set of three glyphs, all sent off at once.
	static void MultiGlyph() {
		// GameObject.Find only returns active objects, so this relies on the battle built just
		// before having an active HUDCamera.
		GameObject go = Make("MultiGlyphAnimator", GameObject.Find("HUDCamera").transform, new Vector3(0, 150, 0));
		Transform templates = Make("MultiGlyphTemplates", go.transform, new Vector3(0, 0, 5555)).transform;
		MultiGlyphAnimator m = go.AddComponent<MultiGlyphAnimator>();
		// Twelve templates: fail, normal and glow for each of up, down, left and right.
		m.upFail = GlyphTemplate("MultiUpFail", templates);
		m.upNormal = GlyphTemplate("MultiUp", templates);
		m.upGlow = GlyphTemplate("MultiUpGlow", templates);
		m.downFail = GlyphTemplate("MultiDownFail", templates);
		m.downNormal = GlyphTemplate("MultiDown", templates);
		m.downGlow = GlyphTemplate("MultiDownGlow", templates);
		m.leftFail = GlyphTemplate("MultiLeftFail", templates);
		m.leftNormal = GlyphTemplate("MultiLeft", templates);
		m.leftGlow = GlyphTemplate("MultiLeftGlow", templates);
		m.rightFail = GlyphTemplate("MultiRightFail", templates);
		m.rightNormal = GlyphTemplate("MultiRight", templates);
		m.rightGlow = GlyphTemplate("MultiRightGlow", templates);
		// These objects are woken here rather than in Build so the animator is awake before
		// NewGlyphSet is called; clearing made keeps Build from activating them again.
		foreach (GameObject g in made) g.SetActive(true);
		made.Clear();
		// The older set stands in for the newer one: the newer animator is switched off in this scene.
		NewGlyphAnimator.glyphAnimator.enabled = false;
		m.NewGlyphSet(3, 4);
		// ActivateGlyph is called once per glyph of the three-glyph set.
		for (int i = 0; i < 3; i++) m.ActivateGlyph();
	}
}
