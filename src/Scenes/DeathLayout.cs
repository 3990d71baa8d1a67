using UnityEngine;

// The death screens ("Deathscreen", "BurningSand_DeathScene", ...), loaded additively over the battle
// by MainSceneCamera.LoadDeathscreen: the score screen, its lightning, music and the three buttons.
public static class DeathLayout {
	static GameObject bolt;

	public static void Build(string sceneName) {
		GameObject root = Make(sceneName, null);
		root.AddComponent<Camera>();
		root.AddComponent<LockCameraAspectRatio>();
		AudioSource music = root.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "DeathMusic", length = 60f };
		music.loop = true;
		PlayMakerFSM fsm = root.AddComponent<PlayMakerFSM>();
		ScoreScreen screen = root.AddComponent<ScoreScreen>();

		// A prefab is an asset that outlives scene loads: made once.
		if (!bolt) {
			bolt = EngineHost.NewPrefab("LightningBolt");
			bolt.AddComponent<MeshRenderer>();
			bolt.AddComponent<SelfDelete>().lifeSpan = 0.3f;
		}
		screen.lightningBolts = new GameObject[] { bolt };
		screen.lightningSpawnPoint = Make("LightningSpawnPoint", root).transform;
		screen.lightningSpawnPoint.localPosition = new Vector3(0, 5, 10);

		screen.playerName = Text("PlayerName", root, null);
		screen.secondsAlive = Text("TimeAlive", root, null);
		screen.score = Text("Score", root, null);
		screen.enemiesDefeated = Text("InvadersDefeated", root, null);
		screen.goldLooted = Text("GoldLooted", root, null);
		Text("TimeAliveLabel", root, "timeAlive");
		Text("ScoreLabel", root, "score");
		Text("InvadersDefeatedLabel", root, "enemiesDefeated");
		Text("GoldLootedLabel", root, "goldLooted");
		SpriteText stamp = Text("NewHighScore", root, "highScore");
		screen.highScoreText = stamp.gameObject.AddComponent<MeshRenderer>();

		Button("ShieldButton", root, screen, "tryAgain");
		Button("SwordButton", root, screen, "returnToTable");
		screen.gargoyleStatue = Button("GargoyleButton", root, screen, "useStatue");

		// What the buttons' PlayMaker events did: once the music has faded (1 s), a retry or the
		// table through the load screen, or the statue raising the hero in the battle behind.
		fsm.Wire("Shield", root, "RestartLevel", 1f);
		fsm.Wire("Sword", root, "ReturnToTable", 1f);
		if (StatisticsManager.waveManager) {
			fsm.Wire("Gargoyle", StatisticsManager.waveManager.gameObject, "ResurrectHero", 1f);
		}
		fsm.WireDestroy("Gargoyle", root, 1f);

		root.SetActiveRecursively(true);
	}

	static GameObject Make(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		else go.active = false;
		return go;
	}

	static SpriteText Text(string name, GameObject parent, string index) {
		GameObject go = Make(name, parent);
		SpriteText text = go.AddComponent<SpriteText>();
		if (index != null) go.AddComponent<LocalizedString>().index = index;
		return text;
	}

	static GameObject Button(string name, GameObject parent, ScoreScreen screen, string index) {
		GameObject go = Text(name, parent, index).gameObject;
		go.AddComponent<MeshRenderer>();
		UIButton3D button = go.AddComponent<UIButton3D>();
		button.scriptWithMethodToInvoke = screen;
		button.methodToInvoke = name;
		button.spriteText = go.GetComponent<SpriteText>();
		return go;
	}
}
