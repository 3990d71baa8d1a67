// The battle: the battlefield scene loaded through the game's SceneLoader and played through the host,
// as a player types it: frames, swipes, taps; the tests read what the game's objects hold.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own battle through Start and reads the game's objects directly. Unlike
/// BattleExtrasTests, this class collects no log lines or popups.
/// </summary>
public class BattleTests {
	/// <summary>
	/// Indexed by glyphDirection: 0 up, 1 down, 2 left, 3 right. Taking (d + 1) % 4 always gives a
	/// wrong direction, e.g. 1 (down) becomes 2 (left).
	/// </summary>
	static readonly string[] Dirs = { "up", "down", "left", "right" };
	WaveManager wave;

	// A battle at Crow's Landing from a new save; a player who has seen the tutorial unless told otherwise.
	void Start(bool seenTutorial = true) {
		TestHost.Fresh();
		// Passing false leaves the new save's tutorial flag untouched, so the tutorial tests get
		// the first-battle tutorial.
		if (seenTutorial) SaveState.SeenGameTutorial = true;
		Host.Start("CrowsLanding");
		wave = (WaveManager)UnityEngine.Object.FindObjectOfType(typeof(WaveManager));
	}

	// Runs frames until cond holds (true) or `seconds` of real time passed (false).
	static bool Until(Func<bool> cond, float seconds) {
		// The deadline uses the unscaled realtimeSinceStartup, so the loop ends even while
		// timeScale is 0. A condition already true runs no frame.
		float end = Time.realtimeSinceStartup + seconds;
		while (!cond()) {
			if (Time.realtimeSinceStartup > end) return false;
			EngineHost.Frame();
		}
		return true;
	}

	/// <summary>
	/// Gives null while no glyph group is queued, so every caller checks for null first.
	/// </summary>
	static NewGlyphAnimator.GlyphGroup Glyph() {
		NewGlyphAnimator g = NewGlyphAnimator.glyphAnimator;
		return g.glyphGroups.Count > 0 ? g.CurrentGlyph : null;
	}

	// Waits for the next glyph to come well onto the screen and swipes its direction (or the next one round).
	static NewGlyphAnimator.GlyphGroup SwipeGlyph(bool right, float seconds = 30) {
		// Fails the test if no glyph has come past 120 within the time allowed.
		Assert.True(Until(() => Glyph() != null && Glyph().distanceTravelled > 120, seconds));
		NewGlyphAnimator.GlyphGroup g = Glyph();
		Host.Swipe(Dirs[right ? g.glyphDirection : (g.glyphDirection + 1) % 4]);
		// One frame runs after the swipe so that the game judges it before the caller checks
		// success, health or state.
		EngineHost.Frame();
		// The group is returned so callers can check its result, or its identity as the combo test
		// does.
		return g;
	}

	// Plays every glyph right until cond holds.
	static bool PlayUntil(Func<bool> cond, float seconds) {
		return Until(() => {
			// Right swipes only; it swipes on each frame the current glyph is past 120, before
			// cond is tested.
			if (Glyph() != null && Glyph().distanceTravelled > 120) Host.Swipe(Dirs[Glyph().glyphDirection]);
			return cond();
		}, seconds);
	}

	static string Text(string name) {
		// Lines read "Name: text", so "ScoreText: 50" gives "50". Null when the object shows no
		// text line.
		foreach (string line in Host.Look(name)) if (line.StartsWith(name + ": ")) return line.Substring(name.Length + 2);
		return null;
	}

	static T Find<T>() where T : UnityEngine.Object {
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	[Fact]
	public void TheHeroDropsInWalksAndTheHudShowsDistanceTimerGoldAndQuests() {
		Start();
		Transform camera = GameObject.Find("CameraRoot/ShakeMe/Camera").transform;
		Transform shot0 = GameObject.Find("CameraRoot/ShakeMe/Shot0").transform;
		// The landing slows time. Until still ends, because its clock ignores timeScale.
		Assert.True(Until(() => Time.timeScale < 1, 2));
		Assert.Equal(WaveManager.WaveState.StartOfGame, wave.waveState);
		Assert.True(Hero.hero.animation.IsPlaying("landing"));
		// During the drop the camera is away from the battle shot.
		Assert.NotEqual(shot0.localPosition, camera.localPosition);
		Assert.True(Until(() => Text("QuestList") != null, 3));
		// Only the first word of the first quest's name is compared.
		Assert.Contains(QuestManager.activeQuests[0].questName.Split(' ')[0], Text("QuestList"));
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		// In combat, time runs at normal speed again.
		Assert.Equal(1f, Time.timeScale);
		float x = Hero.hero.transform.position.x;
		Host.Execute("wait 4");
		// Four seconds of walking move the hero more than 10 units along x.
		Assert.True(Hero.hero.transform.position.x > x + 10);
		Assert.True(Hero.hero.animation.IsPlaying("battleWalk1"));
		// The HUD formats are distance as digits then "m", the timer as "0:" with two digits, no
		// gold yet, and the quest list hidden.
		Assert.Matches("^[0-9]+m$", Text("DistanceText"));
		Assert.Matches("^0:[0-9][0-9]$", Text("TimerText"));
		Assert.Equal("0", Text("GoldText"));
		Assert.Empty(Host.Look("QuestList"));
	}

	[Fact]
	public void APerfectSwipeScoresFillsRageAndTheInvaderDies() {
		Start();
		// The rage meter height before the swipe, to show that it grows.
		float rage = Find<StatisticsManager>().rageMeterGraphic.height;
		NewGlyphAnimator.GlyphGroup g = SwipeGlyph(true);
		Assert.True(g.success);
		// A perfect swipe is worth 50, shown both on the score text and in a popup line ending ":
		// 50".
		Assert.Equal(50, StatisticsManager.score);
		Assert.Equal("50", Text("ScoreText"));
		Assert.Contains(Host.Look("ScorePopup"), l => l.EndsWith(": 50"));
		Assert.True(Find<StatisticsManager>().rageMeterGraphic.height > rage);
		Assert.True(Until(() => StatisticsManager.enemiesDefeated == 1, 8));
		Assert.Equal(1, wave.heroHealth);
		// The move's camera comes back to the battle shot.
		Transform camera = GameObject.Find("CameraRoot/ShakeMe/Camera").transform;
		Transform shot0 = GameObject.Find("CameraRoot/ShakeMe/Shot0").transform;
		// The camera must come back within 0.1 of the battle shot within 3 s.
		Assert.True(Until(() => Vector3.Distance(camera.localPosition, shot0.localPosition) < 0.1f, 3));
	}

	[Fact]
	public void AWrongSwipeKillsTheHeroSavesTheRecordsAndLoadsTheDeathScreen() {
		Start();
		SwipeGlyph(true);
		// A single wrong swipe is fatal: health is 0 as soon as it is judged.
		SwipeGlyph(false);
		Assert.Equal(0, wave.heroHealth);
		Assert.Equal(WaveManager.WaveState.HeroDeath, wave.waveState);
		Assert.Contains(new[] { "death1", "death2", "death3", "death4" }, c => Hero.hero.animation.IsPlaying(c));
		// The first swipe's 50 points become the high score and are also persisted to PlayerPrefs.
		Assert.Equal(50, SaveState.HighScore);
		Assert.True(SaveState.TotalMetersWalked > 0);
		Assert.True(Until(() => Application.loadedLevelName == "Deathscreen", 5));
		Assert.Equal(50, PlayerPrefs.GetInt("HighScore"));
		// The death screen is set to send the player back to this battle.
		Assert.Equal("CrowsLanding", ScoreScreen.levelToReturnTo);
	}

	[Fact]
	public void AComboSetsSeveralInvadersWithGlyphsJudgedInOrder() {
		Start();
		Assert.True(PlayUntil(() => wave.comboMode && wave.isShowingMultiGlyph, 120));
		// The set is copied, because glyphGroups changes as glyphs are judged.
		List<NewGlyphAnimator.GlyphGroup> set = new List<NewGlyphAnimator.GlyphGroup>(NewGlyphAnimator.glyphAnimator.glyphGroups);
		Assert.Equal(3, set.Count);
		// Each glyph of a set is one copy of its template and one of its missed template; nothing else is left behind.
		Assert.Equal(6, new List<GameObject>(EngineHost.SceneObjects()).FindAll(g => g.name.StartsWith("Glyph") && g.name.EndsWith("(Clone)")).Count);
		int score = StatisticsManager.score, killed = StatisticsManager.enemiesDefeated;
		// Same compares references, so each swipe must judge the set's next glyph in order.
		Assert.Same(set[0], SwipeGlyph(true, 5));
		Assert.Same(set[1], SwipeGlyph(true, 5));
		Assert.Same(set[2], SwipeGlyph(true, 5));
		Assert.True(set.TrueForAll(g => g.success));
		// At least 50 for each of the three glyphs; a multiplier can add more.
		Assert.True(StatisticsManager.score >= score + 150);
		Assert.True(Until(() => StatisticsManager.enemiesDefeated >= killed + 3, 10));
		Assert.Equal(1, wave.heroHealth);
	}

	[Fact]
	public void AnArrowHailBlockedByTheRightSwipeIsSurvivedAndCounted() {
		Start();
		Assert.True(PlayUntil(() => wave.waveState == WaveManager.WaveState.ArrowHail, 60));
		// The warning horn is the last one-shot sound played when the hail begins.
		Assert.Equal(wave.arrowsWarningHorn, SoundsAndEffects.s.audio.lastOneShot);
		SwipeGlyph(true, 5);
		Assert.Equal(WaveManager.SwipeState.Correct, wave.swipeState);
		Host.Execute("wait 5");
		// After 5 s, three ShieldArrow clones are shown.
		Assert.Equal(3, Host.Look("ShieldArrow(Clone)").FindAll(l => l.StartsWith("ShieldArrow")).Count);
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 6));
		Assert.Equal(1, SaveState.TotalHailsSurivived);
		Assert.Equal(1, wave.heroHealth);
		// The next wave's hail waits for a swipe of its own: the block does not carry over.
		Assert.True(PlayUntil(() => wave.waveState == WaveManager.WaveState.BetweenWaves, 30));
		// Wait for the wave's stat lines, then tap to start the next wave.
		Host.Execute("wait 4");
		Host.Execute("tap");
		Assert.True(PlayUntil(() => wave.waveState == WaveManager.WaveState.ArrowHail, 60));
		// One frame after the next hail begins, the hero waits for a new swipe.
		EngineHost.Frame();
		Assert.Equal(HeroController.ArrowBlockState.WaitingForSwipe, Find<HeroController>().arrowBlockState);
	}

	[Fact]
	public void AWaveEndsWithItsStatLinesAGoldRewardAndATapStartsTheNext() {
		Start();
		Assert.True(PlayUntil(() => wave.waveState == WaveManager.WaveState.BetweenWaves, 90));
		// The reward is 15 gold per kill plus 50 per hail survived: 6 kills and 1 hail give 140.
		// The same sum is expected in the stat text.
		int reward = StatisticsManager.enemiesDefeated * 15 + SaveState.TotalHailsSurivived * 50;
		Assert.Equal(reward, SaveState.Gold);
		Assert.Single(Host.Look("VictoryText"), l => l.StartsWith("VictoryText"));
		// The stat lines are separated by '|'. More of them after 4 s shows that they are revealed
		// over time.
		int lines = Text("WaveStatsLeft").Split('|').Length;
		Host.Execute("wait 4");
		Assert.True(Text("WaveStatsLeft").Split('|').Length > lines);
		Assert.Contains(reward + " ", Text("WaveStatsLeft"));
		Host.Execute("tap");
		// The tap starts combat within the same call, with no frame needed.
		Assert.Equal(WaveManager.WaveState.Combat, wave.waveState);
		// The next wave is announced as the "wave" text followed by " 2".
		Assert.True(Until(() => Text("QuestPopup") == SaveState.txt["wave"] + " 2", 10));
		Assert.Empty(Host.Look("VictoryText"));
	}

	[Fact]
	public void BloodRageMultipliesTheScoreGlowsAndDrains() {
		Start();
		Assert.True(PlayUntil(() => StatisticsManager.rageActive, 120));
		// During rage the score multiplier equals the scoring data's rage multiplier.
		Assert.Equal(Find<StatisticsManager>().scoreData.rageMultiplier, StatisticsManager.multiplier);
		Assert.True(Hero.hero.equippedWeapon.rageGlow.emit);
		Assert.True(Until(() => Text("QuestPopup") == SaveState.txt["bloodlust"].ToUpper() + "!", 10));
		int score = StatisticsManager.score;
		NewGlyphAnimator.GlyphGroup g = SwipeGlyph(true);
		// Checked only if rage is still on when the swipe is judged, e.g. a multiplier of 2 adds
		// 100 instead of 50.
		if (StatisticsManager.rageActive) Assert.Equal(score + 50 * (int)StatisticsManager.multiplier, StatisticsManager.score);
		Assert.True(PlayUntil(() => !StatisticsManager.rageActive, 30));
		// When rage drains, the multiplier returns to 1 and the weapon stops glowing.
		Assert.Equal(1f, StatisticsManager.multiplier);
		Assert.False(Hero.hero.equippedWeapon.rageGlow.emit);
	}

	[Fact]
	public void TheWorldScrollsWithTheHeroAndTheSkyTintsWithHisHealth() {
		Start();
		Transform cameraRoot = GameObject.Find("CameraRoot").transform;
		Transform far = GameObject.Find("ParallaxMountains").transform;
		Vector3 farStart = far.position;
		Assert.True(PlayUntil(() => Hero.hero.transform.position.x > 80, 60));
		// The camera root stays between 2 units behind and 3 ahead of the hero.
		Assert.InRange(cameraRoot.position.x - Hero.hero.transform.position.x, -2f, 3f);
		Assert.True(GameObject.Find("Landscapes/Landscape0").transform.position.x >= 60);
		Assert.True(far.position.x > farStart.x);
		// The distance banner reads 100m once the hero is past 80 units.
		Assert.Equal("100m", Text("DistanceBannerText"));
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(LootObject)));
		SkyTint sky = Find<SkyTint>();
		// A wrong swipe brings health to 0, and the sky material is expected to hold its end
		// colour.
		SwipeGlyph(false);
		Assert.Equal(sky.endColor, sky.skyRenderers[0].material.GetColor("_Color"));
	}

	[Fact]
	public void TheFirstBattleShowsTheSwipeTutorialUntilTheBackgroundIsTapped() {
		Start(false);
		Assert.True(Until(() => Host.Look("SwipeTutorial").Count > 0, 10));
		// The tutorial pauses the game with timeScale 0, so 6 s pass with the hero standing still.
		Assert.Equal(0f, Time.timeScale);
		float x = Hero.hero.transform.position.x;
		Host.Execute("wait 6");
		Assert.Equal(x, Hero.hero.transform.position.x);
		Assert.Contains("TutorialTapToContinue (shown)", Host.Look("Tutorial"));
		// Tapping the background resumes time, hides the tutorial and marks it as seen.
		Assert.True(Host.Tap("SwipeTutorial"));
		EngineHost.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Look("SwipeTutorial"));
		Assert.True(SaveState.SeenGameTutorial);
		Host.Execute("wait 1");
		Assert.True(Hero.hero.transform.position.x > x);
	}

	[Fact]
	public void ThePauseButtonPausesAndResumesTheBattle() {
		Start();
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		Assert.True(Host.Tap("PauseButton"));
		// The pause is reported by the static flag and by the panel's text.
		Assert.True(PauseMenu.paused);
		Assert.Contains("PausePanel: PAUSED", Host.Look("PausePanel"));
		float x = Hero.hero.transform.position.x;
		string timer = Text("TimerText");
		Host.Execute("wait 3");
		Assert.Equal(x, Hero.hero.transform.position.x);
		// While paused, neither the hero nor the timer moves.
		Assert.Equal(timer, Text("TimerText"));
		Assert.True(Host.Tap("ResumeButton"));
		Assert.False(PauseMenu.paused);
		Host.Execute("wait 2");
		Assert.True(Hero.hero.transform.position.x > x);
		// After resuming, the hero walks on and the panel is gone.
		Assert.Empty(Host.Look("PausePanel"));
	}

	[Fact]
	public void AGlyphLeftToCrossUnswipedHurtsTheHero() {
		Start();
		Assert.True(Until(() => Glyph() != null, 30));
		NewGlyphAnimator.GlyphGroup g = Glyph();
		// Left unswiped, a glyph crosses out of bounds, and the hero is at health 0 within 3 s.
		Assert.True(Until(() => wave.heroHealth == 0, 3));
		Assert.True(g.outOfBounds);
		Assert.False(g.success);
		// The result text is one of the comma-separated "didntSwipeTexts".
		Assert.Contains(Text("GlyphResults"), SaveState.txt["didntSwipeTexts"].Split(','));
	}

	[Fact]
	public void AWrongSwipeInAnArrowHailKillsTheHero() {
		Start();
		Assert.True(PlayUntil(() => wave.waveState == WaveManager.WaveState.ArrowHail, 60));
		// A wrong swipe during the hail kills the hero, and no hail is counted as survived.
		SwipeGlyph(false, 5);
		Assert.Equal(0, wave.heroHealth);
		Assert.Equal(WaveManager.WaveState.HeroDeath, wave.waveState);
		Assert.Equal(0, SaveState.TotalHailsSurivived);
	}

	[Fact]
	public void WithTheSkullTappedOffTheTutorialShowsAgainNextBattle() {
		Start(false);
		Assert.True(Until(() => Host.Look("SwipeTutorial").Count > 0, 10));
		Host.Execute("wait 6");
		// The skull disappears once tapped. After that, the background tap resumes the game but
		// leaves the tutorial marked unseen.
		Assert.True(Host.Tap("TutorialSkull"));
		Assert.Empty(Host.Look("TutorialSkull"));
		Assert.True(Host.Tap("SwipeTutorial"));
		EngineHost.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(SaveState.SeenGameTutorial);
	}
}
