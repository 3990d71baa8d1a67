/*
 * Builds each scene in code from its name: the table, the load screen, the nine battlefields,
 * their death scenes, and otherwise the test screens.
 */
using UnityEngine;

// The game's start: builds each scene the game loads by name (what Unity reads from a scene file).
public static class SceneLoader {
	public static void Load(string sceneName) {
		// Only the match drops "_night". "FrostWind_night" picks the FrostWind case, yet
		// BattleLayout receives the full night name.
		string battlefield = sceneName.Replace("_night", "");
		switch (battlefield) {
		case "BrokenTable":
			TableLayout.Build();
			break;
		case "LoadScreen_Static":
			LoadScreenLayout.Build();
			break;
		case "CrowsLanding": case "BurningSand": case "FrostWind": case "TitanSpine": case "HavensWood":
		case "KrakensReach": case "HellsBog": case "DragonsHold": case "KingTomb":
			BattleLayout.Build(sceneName);
			break;
		case "Deathscreen": case "BurningSand_DeathScene": case "FrostWind_DeathScene": case "TitanSpine_DeathScene":
		case "HavenWoods_Deathscene": case "KrakensReach_Deathscene": case "HellsBog_Deathscene":
		case "DragonsHold_Deathscene": case "KingTomb_DeathScene":
			DeathLayout.Build(sceneName);
			break;
		default:
			// An unknown name builds nothing and only logs the error.
			if (!TestScreens.Build(sceneName)) Debug.LogError("No scene named " + sceneName);
			break;
		}
	}
}
