// Loot, resurrection, head start, quests and achievements in a battle: the battlefield loaded
// through the game's SceneLoader and played through the host; the tests read what the game's objects hold.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own battle through Start. The lists log and popups belong to the instance.
/// Start does not clear popups, so a second battle in the same test still counts popups noted
/// during the first.
/// </summary>
public class BattleExtrasTests {
	/// <summary>
	/// Indexed by a glyph's glyphDirection: 0 up, 1 down, 2 left, 3 right. Taking (d + 1) % 4
	/// always picks another direction, which is how a wrong swipe is made, e.g. 3 (right) becomes 0
	/// (up).
	/// </summary>
	static readonly string[] Dirs = { "up", "down", "left", "right" };
	WaveManager wave;
	List<string> log = new List<string>(), popups = new List<string>();

	// A battle at Crow's Landing chosen at the table (as MapLocation.DaggerDropped sets it), from a new save
	// whose player has seen the tutorial; `save` runs on the save before the battle starts.
	void Start(Action save = null) {
		TestHost.Fresh();
		// The stub Debug.Log hands every line to EngineHost.log. Routing it into log lets the
		// tests assert on messages from the game services.
		EngineHost.log = log.Add;
		SaveState.SeenGameTutorial = true;
		QuestManager.currentLevel = QuestManager.Quest.QuestLevel.CrowsLanding;
		// The save hook runs after the reset and the tutorial flag but before the scene loads. It
		// can therefore equip items the battle reads at its start, or replace currentLevel as the
		// Amazon test does.
		if (save != null) save();
		Host.Start("CrowsLanding");
		wave = (WaveManager)UnityEngine.Object.FindObjectOfType(typeof(WaveManager));
	}

	// Runs frames until cond holds (true) or `seconds` of real time passed (false), noting each popup shown.
	bool Until(Func<bool> cond, float seconds) {
		// The deadline uses realtimeSinceStartup, which the stub Time moves by a fixed Step that
		// timeScale does not change. A slowed or paused game (timeScale 0) therefore still times
		// out.
		float end = Time.realtimeSinceStartup + seconds;
		// The condition is tested before any frame runs. A condition already true returns true at
		// once, and a false one runs at least one frame.
		while (!cond()) {
			if (Time.realtimeSinceStartup > end) return false;
			EngineHost.Frame();
			string popup = Text("QuestPopup");
			// Popups are sampled once per frame, and each distinct text is kept once. The same
			// popup shown twice therefore leaves one entry.
			if (popup != null && !popups.Contains(popup)) popups.Add(popup);
		}
		return true;
	}

	static NewGlyphAnimator.GlyphGroup Glyph() {
		NewGlyphAnimator g = NewGlyphAnimator.glyphAnimator;
		// Gives null while no glyph group is queued, so callers must check for null before reading
		// distanceTravelled.
		return g.glyphGroups.Count > 0 ? g.CurrentGlyph : null;
	}

	// Plays every glyph right (or the next one wrong) until cond holds.
	bool PlayUntil(Func<bool> cond, float seconds, bool right = true) {
		return Until(() => {
			NewGlyphAnimator.GlyphGroup g = Glyph();
			// A glyph counts as ready once it has travelled more than 120. The swipe goes out on
			// each frame it is ready, before cond is tested.
			if (g != null && g.distanceTravelled > 120) Host.Swipe(Dirs[right ? g.glyphDirection : (g.glyphDirection + 1) % 4]);
			return cond();
		}, seconds);
	}

	static string Text(string name) {
		// A text line from Host.Look reads "Name: text", so "GoldText: 120" gives "120". Lines
		// such as "Name (shown)" are skipped, and null means no such line was found.
		foreach (string line in Host.Look(name)) if (line.StartsWith(name + ": ")) return line.Substring(name.Length + 2);
		return null;
	}

	// The popup was shown, or shows within `seconds`.
	bool Popup(string text, float seconds = 10) {
		// Popups noted by earlier calls match at once, because Until tests the condition before
		// running a frame. The match is by substring, so extra text around it, such as a trailing
		// "!", still matches.
		return Until(() => popups.Exists(p => p.Contains(text)), seconds);
	}

	static T Find<T>() where T : UnityEngine.Object {
		// The cast also passes a null result through, so a missing object gives null rather than
		// an exception.
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// Taps loot of that prefab lying in the battle (one put ahead of the hero if none lies there) and
	// returns the loot the tap took.
	static LootObject TapLoot(string prefab) {
		// The search name is the prefab's name with "(Clone)", the name a copy made from the
		// prefab is expected to carry.
		string name = prefab + "(Clone)";
		if (GameObject.Find(name) == null) {
			// The copy is placed 5 units further along x than the hero (the direction the hero
			// walks) and 1 unit nearer in z.
			UnityEngine.Object.Instantiate(BattlePrefabs.Get(prefab), Hero.hero.transform.position + new Vector3(5, 0, -1), Quaternion.identity);
		}
		// The test fails here if the host reports that nothing could be tapped.
		Assert.True(Host.Tap(name));
		// All scene objects are searched, because several may share the clone name. The first one
		// whose LootObject is marked tapped is taken, and Unity's bool conversion of the component
		// is false when there is none.
		foreach (GameObject go in EngineHost.SceneObjects()) {
			LootObject l = go.GetComponent<LootObject>();
			if (go.name == name && l && l.tapped) return l;
		}
		// Null when the tap marked no loot of that name as tapped.
		return null;
	}

	[Fact]
	public void TappedLootPaysGoldGemsLifeAndRageAndTheGoldFliesToTheHud() {
		Start(() => {
			// The save gets two leather helmets with one equipped before the battle, which the
			// test expects to give the gold multiplier of 2 asserted below.
			SaveState.BuyItem("helmetLeather", 2);
			SaveState.EquippedHelm = 1;
		});
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		Assert.Equal(2f, LootObject.goldMultiplier);
		LootObject chest = TapLoot("Chest");
		// The chest's message shows the gold it paid, read back as an int.
		int gold = int.Parse(chest.message.Text);
		// The bounds assume a base payout of 50 to 100, doubled by the multiplier, so the result
		// is even: a base of 73 gives 146.
		Assert.InRange(gold, 2 * 50, 2 * 100);
		Assert.Equal(0, gold % 2);
		Assert.Equal(gold, SaveState.Gold);
		Assert.Equal(gold, StatisticsManager.goldLooted);
		// The stub PlayerPrefs writes on each set, so reading the "Gold" key shows what the game
		// persisted.
		Assert.Equal(gold, PlayerPrefs.GetInt("Gold"));
		Transform hudGold = GameObject.Find("GoldText").transform;
		// This is the message's starting distance from the HUD gold counter, checked again after
		// it has flown.
		float far = Vector3.Distance(chest.message.transform.position, hudGold.position);
		// The gold-fly sound (1 s long) plays once for the tap, not again each frame of the first second.
		Host.Execute("wait 1.2");
		// At 1.2 s the 1 s sound has ended. Had it been restarted on every frame of the first
		// second, it would still be playing.
		Assert.False(SoundsAndEffects.s.audio.isPlaying);
		Host.Execute("wait 0.6");
		// By 1.8 s the message has covered more than half its way to the HUD.
		Assert.True(Vector3.Distance(chest.message.transform.position, hudGold.position) < far / 2);
		Assert.Equal(gold.ToString(), Text("GoldText"));
		Host.Execute("wait 0.5");
		// By 2.3 s the chest is destroyed, and Unity's bool conversion is then false.
		Assert.False(chest);
		Assert.Null(Text("ChestMessage"));

		LootObject orb = TapLoot("Orb");
		// The orb pays gems only: 1 to 3, shown on its message, with gold unchanged.
		Assert.InRange(SaveState.Gems, 1, 3);
		Assert.Equal(SaveState.Gems.ToString(), orb.message.Text);
		Assert.Equal(gold, SaveState.Gold);

		TapLoot("RagePotion");
		Assert.True(StatisticsManager.rageActive);
		Assert.True(Popup(SaveState.txt["bloodlust"].ToUpper()));

		TapLoot("LifePotion");
		Assert.True(Popup("LIFE RECOVERED!"));
		// The life potion brings the hero back to health 1.
		Assert.Equal(1, wave.heroHealth);
	}

	[Fact]
	public void ACrowFindsTheNextMapOrGivesTheAnkhAndComesBackLater() {
		Start();
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		LootObject crow = GameObject.Find("Crow").GetComponent<LootObject>();
		// With crowMapChance at 1, the tap is expected to find the next map rather than give the
		// ankh, as the asserts below check.
		crow.crowMapChance = 1;
		Assert.True(Host.Tap("Crow"));
		Assert.True(SaveState.UnlockedBurningSands);
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedBurningSands"));
		Assert.True(Popup(SaveState.txt["foundBurningSands"].ToUpper()));
		Assert.False(ScoreScreen.resurrectStatueActive);
		Assert.Equal(1, SaveState.TotalCrowsMurdered);
		Assert.True(crow.crowArrow.enabled);
		LootObject creature = GameObject.Find("Creature").GetComponent<LootObject>();
		Assert.True(Host.Tap("Creature"));
		// Nothing else paid gold before this, so the creature's message equals the whole gold
		// saved.
		Assert.Equal(int.Parse(creature.message.Text), SaveState.Gold);
		Assert.True(SaveState.Gold > 0);

		Crow bird = crow.GetComponent<Crow>();
		Creature beast = creature.GetComponent<Creature>();
		// Right swipes carry the battle on until both die and then until both are back. The same
		// objects are expected to return untapped and ahead of the hero.
		Assert.True(PlayUntil(() => bird.isDead && beast.isDead, 25));
		Assert.True(PlayUntil(() => !bird.isDead && !beast.isDead, 25));
		Assert.False(crow.tapped || creature.tapped);
		Assert.True(crow.transform.position.x > Hero.hero.transform.position.x);
		Assert.True(creature.transform.position.x > Hero.hero.transform.position.x);
		// This time the resurrect chance is 1, so the tap is expected to give the ankh.
		crow.crowResurrectChance = 1;
		Assert.True(Host.Tap("Crow"));
		Assert.True(ScoreScreen.resurrectStatueActive && ScoreScreen.gotResurrectStatueFromCrow);
		// The life meter shows the ankh in place of the full meter.
		Assert.Contains("LifeMeterAnkh (shown)", Host.Look("LifeMeter"));
		Assert.DoesNotContain("LifeMeterFull (shown)", Host.Look("LifeMeter"));
		Assert.True(Popup(SaveState.txt["resurrection"].ToUpper()));
	}

	[Fact]
	public void WithTheAnkhTheHerosDeathRaisesHimAndCombatGoesOn() {
		Start();
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		LootObject crow = GameObject.Find("Crow").GetComponent<LootObject>();
		// The map chance is 0 and the resurrect chance is 1, so the crow tap is expected to give
		// the ankh.
		crow.crowMapChance = 0;
		crow.crowResurrectChance = 1;
		Assert.True(Host.Tap("Crow"));
		// Wrong swipes (right = false) drive the hero to his death.
		Assert.True(PlayUntil(() => wave.waveState == WaveManager.WaveState.HeroDeath, 30, false));
		Assert.Equal(0, wave.heroHealth);
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.HeroResurrection, 5));
		AnimationState death = null;
		// Finds the death clip that is playing; if several play, the last one in the list wins. If
		// none plays, death stays null and the next line fails with an exception.
		foreach (string c in new[] { "death1", "death2", "death3", "death4" }) if (Hero.hero.animation.IsPlaying(c)) death = Hero.hero.animation[c];
		// A negative speed plays the death clip backwards, which raises the hero.
		Assert.True(death.speed < 0);
		Assert.Equal(1, wave.heroHealth);
		Assert.Equal(1, StatisticsManager.timesResurrected);
		Assert.False(ScoreScreen.resurrectStatueActive);
		// The ankh icon must leave the life meter within 2 s.
		Assert.True(Until(() => !Host.Look("LifeMeterAnkh").Contains("LifeMeterAnkh (shown)"), 2));
		Assert.Contains("LifeMeterFull (shown)", Host.Look("LifeMeter"));
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 5));
		Assert.True(Hero.hero.animation.IsPlaying("battleWalk1"));
		// There is no score screen, the level is unchanged and the HUD camera is on, so the death
		// did not end the battle.
		Assert.Null(Find<ScoreScreen>());
		Assert.Equal("CrowsLanding", Application.loadedLevelName);
		Assert.True(GameObject.Find("HUDCamera").camera.enabled);
		int killed = StatisticsManager.enemiesDefeated;
		// A new kill within 45 s of right swipes shows that combat goes on.
		Assert.True(PlayUntil(() => StatisticsManager.enemiesDefeated > killed, 45));
		Assert.Equal(1, wave.heroHealth);
		// The ankh is spent: the next death is the last.
		Assert.True(PlayUntil(() => wave.waveState == WaveManager.WaveState.HeroDeath, 30, false));
		// With the ankh spent, the score screen has to appear.
		Assert.True(Until(() => Find<ScoreScreen>() != null, 5));
	}

	[Fact]
	public void AShieldWithAStatBonusGivesAHeadStartOnItsBeast() {
		Start(() => {
			// The save gets an equipped Eagle shield, which the test expects to give a 100 m head
			// start.
			SaveState.EquippedShield = 1;
			SaveState.BuyItem("shieldEagle", 2);
		});
		// The Dragon on the Beasts object drives the head start: its focus, its drop point and its
		// done flag.
		Dragon beasts = GameObject.Find("Beasts").GetComponent<Dragon>();
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.HeadStart, 10));
		Assert.Equal(100, wave.headStart);
		Assert.True(Popup("100m " + SaveState.txt["headStart"]));
		Assert.Contains("Eagle (shown)", Host.Look("Eagle"));
		// Host.Look gives an empty list when no Griffin is shown.
		Assert.Empty(Host.Look("Griffin"));
		Assert.Equal(ScrollingManager.FocalPoint.Other, beasts.scrollManager.focalPoint);
		Assert.True(Until(() => beasts.doneHeadStart, 15));
		float drop = beasts.exitPoint;
		// The drop point is 100 past the hero's spawn point, compared after rounding both to one
		// decimal place.
		Assert.Equal(GameObject.Find("HeroSpawnPoint").transform.position.x + 100, drop, 1);
		// When the beasts are done, the hero is still short of the drop point.
		Assert.True(Hero.hero.transform.position.x < drop);
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		// Once combat starts, the hero stands between 3 before and 1 after the drop point.
		Assert.InRange(Hero.hero.transform.position.x, drop - 3, drop + 1);
		Assert.Equal(ScrollingManager.FocalPoint.HeroTransform, beasts.scrollManager.focalPoint);
		// The flight counts toward the distance travelled.
		Assert.True(wave.heroController.DistanceTravelled >= 99);
		Assert.True(PlayUntil(() => StatisticsManager.enemiesDefeated > 0, 20));
	}

	// The saved active quests (their lines in quests_en.csv, counted from 0).
	static Action Quests(int a, int b, int c) {
		// Returns an action for Start's save hook that fills the three saved quest slots.
		return () => { SaveState.ActiveQuest0 = a; SaveState.ActiveQuest1 = b; SaveState.ActiveQuest2 = c; };
	}

	// Plays every glyph right (and does `each` every frame) until the three active quests are complete, each
	// with its popup; returns each quest's count at the frame it completed.
	int[] PlayQuests(float seconds, Action each, params Func<int>[] counts) {
		// Read after Start has loaded the battle; slot i of the list pairs with counts[i].
		List<QuestManager.Quest> quests = QuestManager.activeQuests;
		// A value of -1 means the quest has not been seen complete. A slot keeps the count from
		// the first frame its quest reads completed, e.g. 60 for a survive quest seen done at 60
		// s.
		int[] at = { -1, -1, -1 };
		Assert.True(PlayUntil(() => {
			if (each != null) each();
			// Exactly three quests and three counts are read, and each count is called once.
			for (int i = 0; i < 3; i++) if (quests[i].completed && at[i] < 0) at[i] = counts[i]();
			return Array.TrueForAll(at, n => n >= 0);
		}, seconds));
		// After all three are done, each quest must show its completion popup, "COMPLETED... |
		// name", within Popup's 10 s.
		foreach (QuestManager.Quest q in quests) Assert.True(Popup(SaveState.txt["completedQuest"].ToUpper() + " | " + q.questName));
		return at;
	}

	[Fact]
	public void QuestsOfABattleCompleteWhenTheirCountReachesTheirValue() {
		Start(Quests(0, 1, 10));
		Assert.Equal(QuestManager.Quest.QuestType.SurviveForNumSeconds, QuestManager.activeQuests[0].type);
		int[] at = PlayQuests(300, null, () => (int)StatisticsManager.aliveForSeconds, () => StatisticsManager.enemiesDefeated,
			() => StatisticsManager.wavesCompleted);
		// Survival completes at 60 s and the third quest at wave 3. The kill range lets the count
		// read one past 20 at the frame completion is seen.
		Assert.Equal(60, at[0]);
		Assert.InRange(at[1], 20, 21);
		Assert.Equal(3, at[2]);

		// A second battle in the same test: Start resets the game, but popups still holds the
		// first battle's popups.
		Start(Quests(4, 6, 9));
		at = PlayQuests(400, null, () => SaveState.questSaveStrings["TimesEnteredBloodRageAny"],
			() => SaveState.questSaveStrings["ArrowHailsSurvivedAny"], () => Mathf.FloorToInt(wave.heroController.DistanceTravelled));
		Assert.Equal(3, at[0]);
		Assert.Equal(2, at[1]);
		// The distance is floored, and it may read 301 at the frame the 300 m quest is seen done.
		Assert.InRange(at[2], 300, 301);
	}

	[Fact]
	public void LootDeathAndResurrectionQuestsCountAndTheLootCountIsSaved() {
		Start(Quests(3, 7, 8));
		// The three quests are held by slot so their completed flags can be checked as the battle
		// goes on.
		QuestManager.Quest purses = QuestManager.activeQuests[0], dieBetween = QuestManager.activeQuests[1], rise = QuestManager.activeQuests[2];
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		for (int i = 1; i <= 3; i++) {
			Assert.False(purses.completed);
			// The saved purse count rises by one with each tap.
			LootObject purse = TapLoot("Purse");
			Assert.Equal(i, SaveState.questSaveStrings["PursePickedUpAny"]);
			// Waiting until the purse is destroyed lets the next TapLoot find none of that name
			// and put down a new one.
			Assert.True(Until(() => !purse, 5));
		}
		Assert.True(Popup(purses.questName));
		LootObject crow = GameObject.Find("Crow").GetComponent<LootObject>();
		// The crow is made to give the ankh, so that the death below raises the hero, which the
		// third quest waits for.
		crow.crowMapChance = 0;
		crow.crowResurrectChance = 1;
		Assert.True(Host.Tap("Crow"));
		Assert.Equal(0, SaveState.questSaveStrings["CrowPickedUpAny"]);

		// The hero walks at least 100 m on right swipes and then dies on wrong ones, which is
		// expected to happen between 100 and 150 m.
		Assert.True(PlayUntil(() => wave.heroController.DistanceTravelled >= 100, 60));
		Assert.True(PlayUntil(() => StatisticsManager.heroDead, 30, false));
		Assert.InRange(wave.heroController.DistanceTravelled, 100, 150);
		Assert.True(Until(() => dieBetween.completed, 1));
		Assert.True(Popup(dieBetween.questName));
		// The rise quest is still open at the death and completes once the hero rises within 5 s.
		Assert.False(rise.completed);
		Assert.True(Until(() => rise.completed, 5));
		Assert.True(Popup(rise.questName));

		// Back at the table the quest scroll saves the counts.
		Assert.True(PlayUntil(() => StatisticsManager.heroDead, 30, false));
		// The tap is the condition, so it is retried every frame until the SwordButton can be
		// tapped, for up to 6 s.
		Assert.True(Until(() => Host.Tap("SwordButton"), 6));
		Assert.True(Until(() => Find<QuestScroll>() != null, 10));
		Host.Execute("wait 1");
		// P31Prefs holds the counts as a dictionary, so its value is read back as text.
		Assert.Equal(3, int.Parse(P31Prefs.getDictionary("QuestSaveStrings")["PursePickedUpAny"].ToString()));

		// A quest of Crow's Landing counts its crows under that map; no hit for two waves; no rage.
		Start(Quests(12, 11, 2));
		// Start built a new scene, so the crow is looked up again.
		crow = GameObject.Find("Crow").GetComponent<LootObject>();
		int[] at = PlayQuests(300, () => {
			// Each frame, the crow is tapped once it is alive, untapped and less than 15 units
			// ahead of the hero.
			if (!crow.tapped && !crow.GetComponent<Crow>().isDead && crow.transform.position.x - Hero.hero.transform.position.x < 15) Host.Tap("Crow");
		}, () => SaveState.questSaveStrings["CrowPickedUpCrowsLanding"], () => StatisticsManager.wavesCompletedNoHit, () => StatisticsManager.enemiesDefeatedNoRage);
		Assert.Equal(2, at[0]);
		// Crows counted under Crow's Landing leave the any-map count at 0.
		Assert.Equal(0, SaveState.questSaveStrings["CrowPickedUpAny"]);
		Assert.Equal(2, at[1]);
		Assert.InRange(at[2], 15, 16);
	}

	[Fact]
	public void TheGameServiceSignsInAndGetsTheAchievementsAndTheLeaderboardsAtDeath() {
		// Starting from 4 crows, the single crow tap below is expected to unlock
		// murderer_of_crows.
		Start(() => SaveState.TotalCrowsMurdered = 4);
		// Find gives the first log line that contains "signed in", or null if there is none.
		Assert.Equal("PlayGameServices: signed in as Player", log.Find(l => l.Contains("signed in")));
		Assert.Equal("Player", InfGameCenter.gameCenterName);
		Assert.True(InfGameCenter.i.b_serviceReady);
		// At the start of this battle no call_to_arms unlock is logged, unlike the Amazon run,
		// which logs it at 100%.
		Assert.DoesNotContain("PlayGameServices: achievement call_to_arms unlocked", log);
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		TapLoot("Purse");
		Assert.Contains("PlayGameServices: achievement shiny unlocked", log);
		TapLoot("RagePotion");
		Assert.Contains("PlayGameServices: achievement always_remember unlocked", log);
		Assert.True(Host.Tap("Crow"));
		Assert.Contains("PlayGameServices: achievement murderer_of_crows unlocked", log);
		Assert.True(PlayUntil(() => StatisticsManager.heroDead, 60, false));
		Assert.Contains("PlayGameServices: score " + StatisticsManager.score + " on high_score", log);
		Assert.Contains("PlayGameServices: score " + Mathf.FloorToInt(wave.heroController.DistanceTravelled) + " on longest_distance", log);
		Assert.Contains("PlayGameServices: score " + StatisticsManager.enemiesDefeated + " on most_enemies", log);
		Assert.Contains("PlayGameServices: score " + Mathf.FloorToInt(StatisticsManager.aliveForSeconds) + " on longest_time", log);
		Assert.Contains("PlayGameServices: achievement deaths_embrace unlocked", log);
		// Exactly one log line may mention shiny, so the achievement is not reported again after
		// the purse, for example at death.
		Assert.Single(log.FindAll(l => l.Contains("shiny")));
	}

	[Fact]
	public void OnAmazonTheGameCircleGetsTheProgressOfEachAchievement() {
		Start(() => {
			// The publisher and the level are set before the scene loads. The level replaces the
			// Crow's Landing choice that Start made.
			Global.en_publisher = PublisherType.Amazon;
			QuestManager.currentLevel = QuestManager.Quest.QuestLevel.BurningSands;
		});
		Assert.Contains("GameCircle: signed in as Player", log);
		Assert.Contains("GameCircle: achievement call_to_arms 100%", log);
		Assert.True(Until(() => wave.waveState == WaveManager.WaveState.Combat, 10));
		Assert.True(Host.Tap("Crow"));
		// The service gets progress as a percentage rather than an unlock.
		Assert.Contains("GameCircle: achievement murderer_of_crows 20%", log);
	}
}
