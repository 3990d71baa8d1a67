// Stand-in for the Amazon plugins: in-app purchasing (a billing stand-in: nothing is ever paid) and
// GameCircle (the local player signs in under env PLAYER_NAME, default "Player"; what is reported is logged).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonReceipt {
	public string sku;
}

public static class AmazonIAPManager {
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
}

public static class AGSClient {
	static bool ready;

	public static void Init() {
		ready = true;
		Debug.Log("GameCircle: signed in as " + GameCenterBinding.LocalName());
	}

	public static bool IsServiceReady() { return ready; }
}

public static class AGSAchievementsClient {
	public static void UpdateAchievementProgress(string achievementId, float progress) {
		Debug.Log("GameCircle: achievement " + achievementId + " " + progress + "%");
	}

	public static void ShowAchievementsOverlay() { Debug.Log("GameCircle: achievements shown"); }
}

public static class AGSLeaderboardsClient {
	public static void SubmitScore(string leaderboardId, long score) {
		Debug.Log("GameCircle: score " + score + " on " + leaderboardId);
	}

	public static void ShowLeaderboardsOverlay() { Debug.Log("GameCircle: leaderboards shown"); }
}
