using UnityEngine;
using System.Collections.Generic;

// The scene "BrokenTable": the table between battles (what Unity read from its scene file).
// The table camera, the map with a location for every battlefield, the map info, the map reveal,
// the book with its pages, the popups and the quest scroll. Each part is built inactive, its fields
// set, then the parts are activated in the order the game's scripts need.
public static partial class TableLayout {
	static List<GameObject> roots;
	static AudioSource tableMusic;
	static GameObject smear;

	public static void Build() {
		roots = new List<GameObject>();
		BuildSounds();
		// The quest scroll first: its Awake loads the save (SaveState.Initialize) that every other part reads.
		BuildQuestScroll();
		Camera tableCam = Cam(Root("TableCamera"));
		Camera hudCam = Cam(Root("MapHudCamera"));
		Camera popupCam = Cam(Root("PopupCamera"));
		UIManager ui = Root("UIManager").AddComponent<UIManager>();
		ui.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = tableCam }, new EZCameraSettings { camera = hudCam } };

		TableCamera table = tableCam.gameObject.AddComponent<TableCamera>();
		tableCam.gameObject.AddComponent<AudioListener>();
		table.freeView = Obj("FreeView", null, new Vector3(0, 10, -10)).transform;
		table.bookView = Obj("BookView", null, new Vector3(-4, 6, -2)).transform;
		table.leftPageView = Obj("LeftPageView", null, new Vector3(-5, 5, -2)).transform;
		Roots(table.freeView, table.bookView, table.leftPageView);

		MapHudInfo info = BuildMapInfo(hudCam.transform);
		BuildMaps(table, info);
		table.mapReveal = BuildMapReveal(popupCam.transform, table);
		table.bookManager = BuildBook(table, popupCam.transform);

		GameObject candle = Root("Candle");
		Button(candle, table, "CandleButton");
		table.candleFlame = Rend("CandleFlame", candle.transform);
		SoundObjectAutoLoop crackle = candle.AddComponent<SoundObjectAutoLoop>();
		crackle.clip = BattleParts.Sound("candleCrackle");
		crackle.volume = 0.5f;
		crackle.playTime = 1f;

		table.orbParticles = new GameObject[4];
		GameObject orbs = Root("Orbs");
		for (int i = 0; i < 4; i++) {
			table.orbParticles[i] = Obj("Orb" + i, orbs.transform, Vector3.zero);
			table.orbParticles[i].AddComponent<ParticleEmitter>().emit = false;
		}

		GameObject locked = Root("LockedMapPopup");
		LockedMapPopup lockedPopup = locked.AddComponent<LockedMapPopup>();
		lockedPopup.popup = Rend("LockedPopup", locked.transform);
		lockedPopup.popupText = Text("LockedPopupText", lockedPopup.popup.transform, "");

		foreach (GameObject root in roots) {
			root.SetActive(true);
		}
		roots = null;
	}

	static void BuildSounds() {
		GameObject go = Root("TableSounds");
		go.AddComponent<AudioSource>();
		TableSounds s = go.AddComponent<TableSounds>();
		s.tapPurse = BattleParts.Sound("tapPurse");
		s.openBook = BattleParts.Sound("openBook");
		s.closeBook = BattleParts.Sound("closeBook");
		s.equipmentBackButton = BattleParts.Sound("backButton");
		s.equipmentChangePage = BattleParts.Sound("changePage");
		s.equipmentNotEnoughGold = BattleParts.Sound("notEnoughGold");
		s.cantGoThere = BattleParts.Sound("cantGoThere");
		s.mapReveal = BattleParts.Sound("mapReveal");
		GameObject music = Root("TableMusic");
		tableMusic = music.AddComponent<AudioSource>();
		tableMusic.clip = BattleParts.Sound("tableMusic");
		tableMusic.loop = true;
	}

	static void BuildQuestScroll() {
		GameObject holder = Root("ScrollHolder");
		GameObject go = Obj("QuestScroll", holder.transform, Vector3.zero);
		go.AddComponent<AudioSource>();
		Rend(go);
		QuestScroll scroll = go.AddComponent<QuestScroll>();
		scroll.questSlash = BattleParts.Sound("questSlash");
		scroll.daggerDrop = BattleParts.Sound("daggerDrop");
		scroll.levelUp = BattleParts.Sound("levelUp");
		scroll.questTexts = new SpriteText[3];
		scroll.questNews = new Renderer[3];
		for (int i = 0; i < 3; i++) {
			scroll.questTexts[i] = Text("ScrollQuest" + (i + 1), go.transform, "");
			scroll.questNews[i] = Rend("ScrollNew" + (i + 1), go.transform).renderer;
			scroll.questNews[i].enabled = false;
		}
		scroll.levelUpText = Text("ScrollLevel", go.transform, "");
		scroll.crosses = new Renderer[30];
		for (int i = 0; i < 30; i++) {
			scroll.crosses[i] = Rend("LevelCross" + (i + 1), go.transform).renderer;
			scroll.crosses[i].transform.localPosition = new Vector3(i * 0.1f, -1f, 0);
		}
		scroll.quest0Crosses = QuestCrosses(go.transform, 1, out scroll.quest0CrossPositions);
		scroll.quest1Crosses = QuestCrosses(go.transform, 2, out scroll.quest1CrossPositions);
		scroll.quest2Crosses = QuestCrosses(go.transform, 3, out scroll.quest2CrossPositions);
		// A prefab is an asset that outlives scene loads: made once.
		if (!smear) {
			smear = EngineHost.NewPrefab("Smear");
			Rend(smear);
		}
		scroll.smearPrefab = smear;
		GameObject popup = Rend("LevelUpPopup", go.transform);
		scroll.levelUpMessage = Text("LevelUpMessage", popup.transform, "");
		Button(Obj("LevelUpOk", popup.transform, Vector3.zero), scroll, "PopupConfirm", "yes");
	}

	// The crosses a quest gives (at most 3) and the spots they go back to after flying to the level bar.
	static Renderer[] QuestCrosses(Transform parent, int quest, out Transform[] spots) {
		Renderer[] crosses = new Renderer[3];
		spots = new Transform[3];
		for (int i = 0; i < 3; i++) {
			Vector3 at = new Vector3(2f + i * 0.1f, quest * -0.2f, 0);
			crosses[i] = Rend("Quest" + quest + "Cross" + (i + 1), parent).renderer;
			crosses[i].transform.localPosition = at;
			spots[i] = Obj("Quest" + quest + "CrossSpot" + (i + 1), parent, Vector3.zero).transform;
			spots[i].localPosition = at;
		}
		return crosses;
	}

	// ---- building blocks ----

	// A top-level object, inactive until the whole scene is built.
	static GameObject Root(string name) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	static void Roots(params Transform[] ts) {
		foreach (Transform t in ts) {
			t.gameObject.SetActive(false);
			roots.Add(t.gameObject);
		}
	}

	static GameObject Obj(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent) {
			go.transform.parent = parent;
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	static Camera Cam(GameObject go) {
		return go.AddComponent<Camera>();
	}

	static Material Mat(string name) {
		return new Material(Shader.Find("Diffuse")) { name = name };
	}

	static Renderer Rend(GameObject go, int materials = 1) {
		Renderer r = go.AddComponent<MeshRenderer>();
		Material[] m = new Material[materials];
		for (int i = 0; i < materials; i++) {
			m[i] = Mat(go.name + i);
		}
		r.sharedMaterials = m;
		return r;
	}

	// An object that shows something (a renderer with a blank material).
	static GameObject Rend(string name, Transform parent) {
		GameObject go = Obj(name, parent, Vector3.zero);
		Rend(go);
		return go;
	}

	static SpriteText Text(string name, Transform parent, string text) {
		SpriteText t = Obj(name, parent, Vector3.zero).AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}

	// A text that the scene gives a localization key.
	static SpriteText Label(string name, Transform parent, string key) {
		SpriteText t = Text(name, parent, "");
		t.gameObject.AddComponent<LocalizedString>().index = key;
		return t;
	}

	// An EZ GUI button on go that invokes method on script; its label is localized when a key is given.
	static UIButton3D Button(GameObject go, MonoBehaviour script, string method, string key = null) {
		go.AddComponent<BoxCollider>();
		UIButton3D b = go.AddComponent<UIButton3D>();
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		if (key != null) {
			b.spriteText = go.AddComponent<SpriteText>();
			go.AddComponent<LocalizedString>().index = key;
		}
		return b;
	}

	static UIButton3D Button(string name, Transform parent, MonoBehaviour script, string method, string key = null) {
		return Button(Obj(name, parent, Vector3.zero), script, method, key);
	}
}
