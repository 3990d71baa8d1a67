// Stand-in for the Prime31 GameCenter plugin: the local player signs in under the name in the
// environment variable PLAYER_NAME (default "Player"); what is reported is logged.
using System;
using UnityEngine;

public static class GameCenterBinding {
	static bool authenticated;

	internal static string LocalName() {
		string n = Environment.GetEnvironmentVariable("PLAYER_NAME");
		return string.IsNullOrEmpty(n) ? "Player" : n;
	}

	public static void authenticateLocalPlayer() {
		authenticated = true;
		Debug.Log("GameCenter: signed in as " + LocalName());
	}

	public static bool isPlayerAuthenticated() { return authenticated; }

	public static string playerAlias() { return authenticated ? LocalName() : ""; }

	public static void reportAchievement(string achievementId, float percentComplete) {
		Debug.Log("GameCenter: achievement " + achievementId + " " + percentComplete + "%");
	}

	public static void reportScore(long score, string leaderboardId) {
		Debug.Log("GameCenter: score " + score + " on " + leaderboardId);
	}
}
