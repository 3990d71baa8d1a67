/*
 * Plays a battle at Crow's Landing through the host's command lines, kills the hero, and checks
 * the death screen: the run's figures, its music and lightning, and where each of its three
 * buttons leads. Battle seeds the prefs before Host.Start and then taps through the table's map
 * into the battle. Die must come after Battle, since it strikes through
 * StatisticsManager.waveManager. Shown turns an object's host lines into one string, and log
 * gathers the engine's messages, such as the "[load]" lines the tests look for.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The death screen and the load screen, played as the host does.
public class DeathScreenTests {
	/// <summary>
	/// xUnit makes a new class instance for each test, so every test starts with an empty log.
	/// </summary>
	List<string> log = new List<string>();

	// A player with what earlier runs saved rides from the table to Crow's Landing.
	void Battle(int statues) {
		TestHost.Fresh();
		// Set after Fresh and before Start so the run finds them as saved; one statue or more is
		// what brings up the Gargoyle button.
		PlayerPrefs.SetInt("Statues", statues);
		PlayerPrefs.SetFloat("MusicVolume", 0.4f);
		EngineHost.log = log.Add;
		Host.Start("BrokenTable");
		// Each wait lets a camera move or a scene load finish before the next tap.
		Do("wait 1.5", "tap CrowsLanding", "wait 1.2", "tap MapYes", "wait 2", "tap", "wait 1");
	}

	// The hero takes the blow that kills him (his one life), then the death screen comes over the battle.
	static void Die() {
		StatisticsManager.waveManager.TakeDamage();
		// The four seconds cover the wait before the death screen appears over the battle.
		TestHost.Wait(4f);
	}

	static void Do(params string[] lines) {
		foreach (string line in lines) Host.Execute(line);
	}

	static string Shown(string name) {
		// Keeps only "name: text" and "name (shown)" lines, joined by " / "; an empty string means
		// the object shows nothing, which is how hidden buttons and stamps are checked.
		return string.Join(" / ", Host.Look(name).Where(l => l.StartsWith(name + ":") || l == name + " (shown)"));
	}

	[Fact]
	public void ScoreScreen_ShowsTheRunsFiguresLightningAndMusic() {
		Battle(0);
		StatisticsManager.statisticsManager.AddScore(250);   // as a perfect swipe scores
		StatisticsManager.statisticsManager.Scored();
		Die();
		Assert.Contains("[load] Deathscreen", log);
		Assert.Equal("PlayerName: Player", Shown("PlayerName"));
		Assert.Equal("TimeAlive: " + WaveManager.SecondsToTime((int)StatisticsManager.aliveForSeconds), Shown("TimeAlive"));
		// The battle lasts only a few seconds of waits, so the time must read 0:01 to 0:09.
		Assert.Matches(@"^TimeAlive: 0:0[1-9]$", Shown("TimeAlive"));
		Assert.Equal("Score: " + StatisticsManager.score, Shown("Score"));
		Assert.True(StatisticsManager.score > 0);
		Assert.Equal("InvadersDefeated: " + StatisticsManager.enemiesDefeated, Shown("InvadersDefeated"));
		Assert.Equal("GoldLooted: " + StatisticsManager.goldLooted, Shown("GoldLooted"));
		Assert.Equal("NewHighScore: High score:", Shown("NewHighScore"));
		// With no statues saved, the Gargoyle button stays hidden.
		Assert.Equal("", Shown("GargoyleButton"));
		AudioSource music = GameObject.Find("Deathscreen").audio;
		Assert.True(music.isPlaying);
		Assert.Equal(0.4f, music.volume, 3);

		// Bolts strike one after another at random gaps and each goes away.
		HashSet<GameObject> bolts = new HashSet<GameObject>();
		// Sampling 300 frames and keeping each bolt once in the set counts strikes, not the frames
		// a bolt stays on screen.
		for (int i = 0; i < 300; i++) {
			TestHost.Frames(1);
			foreach (GameObject go in EngineHost.SceneObjects()) if (go.name == "LightningBolt(Clone)") bolts.Add(go);
		}
		Assert.InRange(bolts.Count, 4, 34);
		// A destroyed Unity object tests false, so !b counts bolts already gone; at most the
		// newest may still be up.
		Assert.True(bolts.Count(b => !b) >= bolts.Count - 1);
	}

	[Fact]
	public void ScoreScreen_NoHighScoreStampWhenTheHighScoreStands() {
		Battle(0);
		Die();
		Assert.Equal("Score: 0", Shown("Score"));
		Assert.Equal("", Shown("NewHighScore"));
	}

	[Fact]
	public void Shield_TheSameBattlefieldAgainNightThenDay() {
		Battle(0);
		Hero hero = Hero.hero;
		Die();
		// The prefab is taken from the first death screen so the second one can be compared with
		// it.
		GameObject bolt = ((ScoreScreen)Object.FindObjectOfType(typeof(ScoreScreen))).lightningBolts[0];
		Do("tap ShieldButton", "wait 2");
		Assert.Contains("[load] LoadScreen_Static", log);
		// The first retry lands on the night scene and the second on the day scene.
		Assert.Equal("CrowsLanding_night", Application.loadedLevelName);
		Assert.Equal("", Shown("ShieldButton"));
		Assert.Same(hero, Hero.hero);
		Do("tap", "wait 1");
		Die();
		// The next death screen strikes with the same lightning prefab: a prefab is made once.
		Assert.Same(bolt, ((ScoreScreen)Object.FindObjectOfType(typeof(ScoreScreen))).lightningBolts[0]);
		Do("tap ShieldButton", "wait 2");
		Assert.Equal("CrowsLanding", Application.loadedLevelName);
	}

	[Fact]
	public void Sword_BackToTheTableWithoutTheHero() {
		Battle(0);
		Die();
		Do("tap SwordButton", "wait 2");
		Assert.Equal("BrokenTable", Application.loadedLevelName);
		Assert.Contains("[load] LoadScreen_Static", log);
		// Hero.hero tests false here, so no hero goes back to the table.
		Assert.False(Hero.hero);
		Assert.Contains(log, l => l.Contains("back_for_more"));
	}

	[Fact]
	public void Gargoyle_SpendsAStatueAndRaisesTheHeroInTheBattle() {
		Battle(1);
		Die();
		Assert.Equal("GargoyleButton: Use a statue of life", Shown("GargoyleButton"));
		Do("tap GargoyleButton", "wait 2");
		Assert.Equal(0, SaveState.Statues);
		// Both the in-memory count and the prefs key drop to zero.
		Assert.Equal(0, PlayerPrefs.GetInt("Statues", -1));
		Assert.Null(GameObject.Find("Deathscreen"));
		Assert.False(StatisticsManager.heroDead);
		Assert.Equal(1, StatisticsManager.timesResurrected);
		Assert.NotEqual(WaveManager.WaveState.HeroDeath, StatisticsManager.waveManager.waveState);
		Do("wait 3");
		Die();
		// With the only statue spent, the second death offers Try again and no Gargoyle button.
		Assert.Equal("ShieldButton: Try again", Shown("ShieldButton"));
		Assert.Equal("", Shown("GargoyleButton"));
	}

	[Fact]
	public void Buttons_OnlyTheFirstTapCounts() {
		Battle(1);
		Hero hero = Hero.hero;
		Die();
		// Only the first tap acts: no table, no statue spent, and a single retry load.
		Do("tap ShieldButton", "tap SwordButton", "tap GargoyleButton", "tap ShieldButton", "wait 2");
		Assert.Equal("CrowsLanding_night", Application.loadedLevelName);
		Assert.Equal(2, log.Count(l => l == "[load] LoadScreen_Static"));   // into the battle, then the retry
		Assert.Same(hero, Hero.hero);
		Assert.Equal(1, SaveState.Statues);
		Assert.DoesNotContain(log, l => l.Contains("back_for_more"));
	}
}
