// Stand-in for the Prime31 Play Game Services plugin: the local player signs in under the name in the
// environment variable PLAYER_NAME (default "Player"); what is reported or shown is logged.
using UnityEngine;

public class GPGPlayerInfo {
	public string name;
}

public static class PlayGameServices {
	static bool signedIn;

	public static void authenticate() {
		signedIn = true;
		Debug.Log("PlayGameServices: signed in as " + GameCenterBinding.LocalName());
	}

	public static bool isSignedIn() { return signedIn; }

	public static GPGPlayerInfo getLocalPlayerInfo() {
		return new GPGPlayerInfo { name = signedIn ? GameCenterBinding.LocalName() : "" };
	}

	public static void unlockAchievement(string achievementId) {
		Debug.Log("PlayGameServices: achievement " + achievementId + " unlocked");
	}

	public static void submitScore(string leaderboardId, long score) {
		Debug.Log("PlayGameServices: score " + score + " on " + leaderboardId);
	}

	public static void showAchievements() { Debug.Log("PlayGameServices: achievements shown"); }

	public static void showLeaderboards() { Debug.Log("PlayGameServices: leaderboards shown"); }
}
