/*
 * Signs the player in on the game service of the store chosen in Global.en_publisher, and forwards
 * achievements and leaderboard scores to it. Initialize registers the static instance, starts that
 * store's sign-in and checks once; Update keeps polling CheckService until the service is ready.
 * Until then every report is dropped without being remembered, so a later call sends it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfGameCenter : MonoBehaviour {
	public static InfGameCenter i;
	public static string gameCenterName = string.Empty;
	
	public bool b_serviceReady;
	
	// Enemies killed without taking damage that earn an achievement each.
	static readonly int[] killThresholds = { 25, 50, 100 };
	
	/// <summary>
	/// Highest percent already sent for each achievement id in this run; a report at or below it is
	/// skipped, so repeated calls send nothing.
	/// </summary>
	private Dictionary<string, float> reported = new Dictionary<string, float>();
	
	/// <summary>
	/// Null until Initialize has run.
	/// </summary>
	public static InfGameCenter Instance {
		get { return i; }
	}
	
	// Signs in on the game service of the store the build is published on.
	public void Initialize() {
		i = this;
		switch (Global.en_publisher) {
			case PublisherType.Google:
				PlayGameServices.authenticate();
				break;
			case PublisherType.Amazon:
				AGSClient.Init();
				break;
			case PublisherType.Apple:
				GameCenterBinding.authenticateLocalPlayer();
				break;
		}
		CheckService();
	}
	
	void Update() {
		if (!b_serviceReady) {
			CheckService();
		}
	}
	
	void CheckService() {
		switch (Global.en_publisher) {
			case PublisherType.Google:
				if (PlayGameServices.isSignedIn()) {
					b_serviceReady = true;
					// The player name is read only on the frame the sign-in is first seen.
					gameCenterName = PlayGameServices.getLocalPlayerInfo().name;
				}
				break;
			case PublisherType.Amazon:
				// Amazon copies the readiness flag directly; once it is true, Update stops
				// polling.
				b_serviceReady = AGSClient.IsServiceReady();
				break;
			case PublisherType.Apple:
				if (GameCenterBinding.isPlayerAuthenticated()) {
					b_serviceReady = true;
					gameCenterName = GameCenterBinding.playerAlias();
				}
				break;
		}
	}
	
	void ReportAchievement(string id, float percent) {
		percent = Mathf.Clamp(percent, 0f, 100f);
		if (!b_serviceReady || (reported.ContainsKey(id) && reported[id] >= percent)) {
			return;
		}
		// Recorded before sending, even on Google, where a partial percent sends nothing. For
		// reports of 40, 40 and 100, the second 40 is skipped; Amazon and Apple get the first 40
		// and the 100, while Google only unlocks at the 100.
		reported[id] = percent;
		switch (Global.en_publisher) {
			case PublisherType.Google:
				if (percent >= 100f) {
					PlayGameServices.unlockAchievement(id);
				}
				break;
			case PublisherType.Amazon:
				AGSAchievementsClient.UpdateAchievementProgress(id, percent);
				break;
			case PublisherType.Apple:
				GameCenterBinding.reportAchievement(id, percent);
				break;
		}
	}
	
	void ReportScore(string leaderboardId, long score) {
		if (!b_serviceReady) {
			return;
		}
		switch (Global.en_publisher) {
			case PublisherType.Google:
				PlayGameServices.submitScore(leaderboardId, score);
				break;
			case PublisherType.Amazon:
				AGSLeaderboardsClient.SubmitScore(leaderboardId, score);
				break;
			case PublisherType.Apple:
				GameCenterBinding.reportScore(score, leaderboardId);
				break;
		}
	}
	
	public void ABackForMore() { ReportAchievement("back_for_more", 100f); }
	public void ACallToArms() { ReportAchievement("call_to_arms", 100f); }
	public void ADeathsEmbrace() { ReportAchievement("deaths_embrace", 100f); }
	public void AFightInTheShade() { ReportAchievement("fight_in_the_shade", 100f); }
	public void AImmortal() { ReportAchievement("immortal", 100f); }
	public void ANotAfraid() { ReportAchievement("not_afraid", 100f); }
	public void AlwaysRemember() { ReportAchievement("always_remember", 100f); }
	public void AShiny() { ReportAchievement("shiny", 100f); }
	public void AKingsTreasure() { ReportAchievement("kings_treasure", 100f); }
	
	public void AMurdererOfCrows(int percent) {
		ReportAchievement("murderer_of_crows", percent);
	}
	
	public void AFromHereToThere(int percent) {
		ReportAchievement("from_here_to_there", percent);
	}
	
	/// <summary>
	/// Reports every threshold reached: 60 unharmed kills reports the 25 and 50 achievements, not
	/// the 100 one.
	/// </summary>
	public void KillXEnemies(int enemiesWithoutDamage) {
		foreach (int threshold in killThresholds) {
			if (enemiesWithoutDamage >= threshold) {
				ReportAchievement("kill_" + threshold + "_unharmed", 100f);
			}
		}
	}
	
	/// <summary>
	/// Each int is widened to the long that ReportScore takes.
	/// </summary>
	public void UpdateLeaderboards(int score, int distance, int enemies, int seconds) {
		ReportScore("high_score", score);
		ReportScore("longest_distance", distance);
		ReportScore("most_enemies", enemies);
		ReportScore("longest_time", seconds);
	}
}
