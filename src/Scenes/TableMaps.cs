/*
 * Builds the table map from one row per battlefield. Each row becomes a MapLocation with its
 * button, pin, titles, dagger spots and camera view, placed on a grid. The map info panel hangs
 * off the HUD camera and starts off. The map reveal is built after the locations because it takes
 * three of them by index. A row's index is its mapId and its index into TableCamera.mapLocations
 * and mapViews.
 */
using UnityEngine;

// The map on the table: a location for every battlefield, the map info and the map reveal (see TableLayout).
public static partial class TableLayout {
	// mapId order (TableCamera.mapViews): area button (named as TableCamera's method), quest level,
	// name, scene, night name, night scene, the map whose crows find it, locked.
	static readonly object[][] maps = {
		new object[] { "CrowsLanding", QuestManager.Quest.QuestLevel.CrowsLanding, "Crow's Landing", "CrowsLanding", "", false },
		new object[] { "BurningSands", QuestManager.Quest.QuestLevel.BurningSands, "Burning Sands", "BurningSand", "Crow's Landing", false },
		new object[] { "FrostWind", QuestManager.Quest.QuestLevel.FrostWindPass, "Frost Wind Pass", "FrostWind", "Burning Sands", false },
		new object[] { "TitanSpine", QuestManager.Quest.QuestLevel.TitanSpine, "Titan Spine", "TitanSpine", "Frost Wind Pass", false },
		new object[] { "HavensWood", QuestManager.Quest.QuestLevel.HavenWoods, "Haven's Wood", "HavensWood", "", false },
		new object[] { "KrakensReach", QuestManager.Quest.QuestLevel.KrakensReach, "Kraken's Reach", "KrakensReach", "", false },
		new object[] { "HellsBog", QuestManager.Quest.QuestLevel.HellsBog, "Hell's Bog", "HellsBog", "", false },
		new object[] { "DragonsHold", QuestManager.Quest.QuestLevel.DragonsHold, "Dragon's Hold", "DragonsHold", "", false },
		new object[] { "KingTomb", QuestManager.Quest.QuestLevel.KingTomb, "King's Tomb", "KingTomb", "", true },
	};

	/// <summary>
	/// This is not a root but a child of the HUD camera, switched off at the end so it stays hidden
	/// when that camera is activated. Only the yes button is kept on the panel; the no button is
	/// just wired.
	/// </summary>
	static MapHudInfo BuildMapInfo(Transform hudCamera) {
		GameObject go = Obj("MapInfo", hudCamera, new Vector3(0, 0, 5));
		MapHudInfo info = go.AddComponent<MapHudInfo>();
		info.infoText = Text("MapInfoText", go.transform, "");
		info.undertext = Text("MapUndertext", go.transform, "");
		info.resurrectionCount = Text("Statues", go.transform, "");
		info.yesButton = Button("MapYes", go.transform, info, "YesButton", "yes");
		Button("MapNo", go.transform, info, "NoButton", "no");
		info.smear = Rend("NoGoldSmear", go.transform).renderer;
		go.SetActive(false);
		return info;
	}

	static void BuildMaps(TableCamera table, MapHudInfo info) {
		GameObject root = Root("Maps");
		// One dagger is shared by every location; each location has its own start and drop spots.
		Transform dagger = Rend("Dagger", root.transform).transform;
		table.mapLocations = new MapLocation[maps.Length];
		table.mapViews = new Transform[maps.Length];
		for (int i = 0; i < maps.Length; i++) {
			// BuildMaps reads six values per row, m[0] to m[5]: button name, quest level, area
			// name, scene name, the area name of the map needed first (empty when none), and the
			// locked flag.
			object[] m = maps[i];
			string button = (string)m[0];
			// The grid is three wide with cells two units apart: mapId 4 goes to (2, 0, 2) and
			// mapId 8 to (4, 0, 4).
			Vector3 at = new Vector3(i % 3 * 2f, 0, i / 3 * 2f);
			GameObject go = Obj(button + "Map", root.transform, at);
			AudioSource drop = go.AddComponent<AudioSource>();
			drop.clip = BattleParts.Sound("daggerDrop");
			drop.playOnAwake = false;
			MapLocation map = go.AddComponent<MapLocation>();
			map.mapId = i;
			map.levelForQuests = (QuestManager.Quest.QuestLevel)m[1];
			map.areaName = (string)m[2];
			map.sceneName = (string)m[3];
			// Night names are derived from the day ones, as in "Frost Wind Pass by night" and
			// "FrostWind_night"; SceneLoader maps the latter back to the FrostWind builder.
			map.nightAreaName = map.areaName + " by night";
			map.nightSceneName = map.sceneName + "_night";
			map.requiresCrowFromMap = (string)m[4];
			map.isLocked = (bool)m[5];
			map.mapHudInfo = info;
			map.areaButton = Obj(button, go.transform, Vector3.zero);
			// No key is passed, so the area button gets no label; the two texts below show the
			// area name, once as a shadow.
			Button(map.areaButton, map, "AreaButtonPressed");
			map.entryButton = Rend(button + "Pin", go.transform);
			map.entryButton.transform.localPosition = new Vector3(0, 0.2f, 0);
			map.mapName3d = Text(button + "Title", go.transform, map.areaName);
			map.mapName3dShadow = Text(button + "TitleShadow", go.transform, map.areaName);
			map.dagger = dagger;
			map.daggerStartLocation = Obj("DaggerStart", go.transform, new Vector3(0, 3, 0)).transform;
			map.daggerDropLocation = Obj("DaggerDrop", go.transform, new Vector3(0, 0.1f, 0)).transform;
			table.mapLocations[i] = map;
			// Each view sits 4 up and 1 back from its location.
			table.mapViews[i] = Obj(button + "View", go.transform, new Vector3(0, 4, -1)).transform;
		}
	}

	static MapReveal BuildMapReveal(Transform popupCamera, TableCamera table) {
		// This is a root, so it wakes with the others. It must be built after BuildMaps, since
		// table.mapLocations 1 to 3 (Burning Sands, Frost Wind Pass, Titan Spine) are read below.
		GameObject go = Root("Map");
		Rend(go);
		GameObject glint = Obj("MapGlint", go.transform, Vector3.zero);
		Rend(glint, 2);
		glint.AddComponent<FlashyThing>();
		MapReveal reveal = go.AddComponent<MapReveal>();
		reveal.testMode = false;
		reveal.transitionTime = 2f;
		// Four reveal stages, each with a flat and a transparent blank material.
		reveal.reveal1Flat = Mat("reveal1Flat");
		reveal.reveal1Trans = Mat("reveal1Trans");
		reveal.reveal2Flat = Mat("reveal2Flat");
		reveal.reveal2Trans = Mat("reveal2Trans");
		reveal.reveal3Flat = Mat("reveal3Flat");
		reveal.reveal3Trans = Mat("reveal3Trans");
		reveal.reveal4Flat = Mat("reveal4Flat");
		reveal.reveal4Trans = Mat("reveal4Trans");
		reveal.burningSands = table.mapLocations[1];
		reveal.frostWind = table.mapLocations[2];
		reveal.titanSpine = table.mapLocations[3];
		GameObject popup = Rend("RevealPopup", popupCamera);
		reveal.revealPopupText = Text("RevealText", popup.transform, "");
		reveal.revealPopupYesButton = Button("RevealYes", popup.transform, reveal, "PopupYesButton", "yes");
		Button("RevealNo", popup.transform, reveal, "PopupNoButton", "no");
		reveal.notEnoughGold = Rend("RevealNoGold", popup.transform).renderer;
		// The no-gold mark and the smear both start hidden, and the popup itself is switched off
		// at the end.
		reveal.notEnoughGold.enabled = false;
		reveal.bloodSmear = Rend("RevealSmear", popup.transform).renderer;
		reveal.bloodSmear.enabled = false;
		popup.SetActive(false);
		return reveal;
	}
}
