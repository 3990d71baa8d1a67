/*
 * Plays the table scene through host commands: locked and open maps, what a trip costs, the reveal
 * popup for a newly found map, the book's pages, options and reset, the quest scroll after a
 * battle, and restoring purchases. StartTable starts from TestHost.Fresh and hands name and value
 * pairs to Sit. Sit writes them as int prefs before Host.Start, so the table reads them as an
 * earlier save. A test that must set something else first calls Fresh and Sit itself. Shown,
 * QuestLine and LastTableSound read what the table shows and plays. log collects the engine's
 * "[load]" and "[url]" messages, and Raise plays a store's answer by firing its private static
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The table (maps, map reveal, the book, the quest scroll, restore purchases), played as the host does.
public class TableTests {
	/// <summary>
	/// A fresh list per test, since xUnit makes a new instance for each.
	/// </summary>
	List<string> log = new List<string>();

	// A new player at the table, with what earlier battles saved (prefs keys) already there.
	void StartTable(params object[] saved) {
		TestHost.Fresh();
		Sit(saved);
	}

	void Sit(params object[] saved) {
		// Entries come in name, value pairs; each value must be a boxed int, and an odd count
		// throws on the missing value.
		for (int i = 0; i < saved.Length; i += 2) {
			PlayerPrefs.SetInt((string)saved[i], (int)saved[i + 1]);
		}
		EngineHost.log = log.Add;
		Host.Start("BrokenTable");
		TestHost.Wait(1.5f);   // the camera settles on the table
	}

	// What a page of the book shows of an active quest.
	static string QuestLine(int i) {
		QuestManager.Quest q = QuestManager.activeQuests[i];
		// The book wraps the quest name plus its progress at 30 characters; the host prints line
		// breaks as " | ", as the restore message check also shows.
		return "Quest" + (i + 1) + ": " + LoadScreen.WordWrap(q.questName + QuestManager.QuestCompletionAmount(q.questId), 30).Replace("\n", " | ");
	}

	static void Do(params string[] lines) {
		foreach (string line in lines) Host.Execute(line);
	}

	static string Shown(string name) {
		return string.Join(" / ", Host.Look(name).Where(l => l.StartsWith(name + ":") || l == name + " (shown)"));
	}

	static AudioClip LastTableSound() {
		// The last clip the table's sound source played as a one-shot.
		return TableSounds.s.audio.lastOneShot;
	}

	static BookManager Book() {
		return MapLocation.tableCamera.bookManager;
	}

	// Raises a stand-in's static event as its native side would (test code only).
	static void Raise(Type type, string name, params object[] args) {
		// The value is null when the event has no subscriber, and DynamicInvoke then throws, so
		// the table must have subscribed before a test raises it.
		Delegate d = (Delegate)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		d.DynamicInvoke(args);
	}

	[Fact]
	public void Maps_LockedUndiscoveredAndOpenMapsThenTheDaggerDropsIntoTheBattlefield() {
		TestHost.Fresh();
		EngineHost.log = log.Add;
		Host.Start("BrokenTable");
		// The dagger drops and the page turn sound only when they happen, not when the table loads.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(),
			a => a.isPlaying && (a.clip.name == "daggerDrop" || a.clip.name == "pageTurn"));
		TestHost.Wait(1.5f);
		Do("tap KingTomb");
		// KingTomb answers "not ready", while Burning Sands names what unlocks it and plays
		// cantGoThere.
		Assert.Contains("not ready", Shown("LockedPopupText"));
		Do("tap BurningSands");
		Assert.Contains("Shoot crows at Crow's Landing", Shown("LockedPopupText"));
		Assert.Equal("cantGoThere", LastTableSound().name);

		// An open map zooms in and shows zero records for a new player; MapNo goes back to the
		// free view and hides the text.
		Do("tap CrowsLanding", "wait 1.2");
		Assert.Equal("", Shown("LockedPopupText"));
		Assert.Equal(TableCamera.TableCameraState.ViewingMap, MapLocation.tableCamera.state);
		Assert.Contains("Longest distance: 0m", Shown("MapInfoText"));
		Assert.Contains("High score: 0", Shown("MapInfoText"));
		Assert.Contains("Ride to Crow's Landing with the caravan?", Shown("MapUndertext"));
		Do("tap MapNo", "wait 1.2");
		Assert.Equal(TableCamera.TableCameraState.FreeView, MapLocation.tableCamera.state);
		Assert.Equal("", Shown("MapInfoText"));

		Do("tap Candle", "tap CrowsLanding", "wait 1.2", "tap MapYes", "wait 1");
		Assert.Contains("[load] LoadScreen_Static", log);
		// The first trip to Crow's Landing loads its night scene.
		Assert.Equal("CrowsLanding_night", LoadScreen.sceneToLoad);
	}

	[Fact]
	public void Maps_AFoundMapCosts1000GoldUnlessACaravanGoes() {
		// 999 gold is one short: the map says what is needed and shows the smear, and MapYes only
		// plays notEnoughGold without loading.
		StartTable("UnlockedBurningSands", 1, "UnveiledBurningSands", 1, "Gold", 999);
		Do("tap BurningSands", "wait 1.2");
		Assert.Contains("You need 1000 gold to travel to Burning Sands.", Shown("MapUndertext"));
		Assert.Equal("NoGoldSmear (shown)", Shown("NoGoldSmear"));
		Do("tap MapYes");
		Assert.Equal("notEnoughGold", LastTableSound().name);
		Assert.DoesNotContain("[load] LoadScreen_Static", log);

		Do("tap MapNo", "wait 1.2");
		// With 1500 gold the trip is offered, and paying leaves 500, already written to prefs.
		SaveState.Gold = 1500;
		Do("tap BurningSands", "wait 1.2");
		Assert.Contains("Pay 1000 gold to travel to Burning Sands? Your gold: 1500", Shown("MapUndertext"));
		Assert.Equal("", Shown("NoGoldSmear"));
		Do("tap MapYes", "wait 1");
		Assert.Equal(500, PlayerPrefs.GetInt("Gold"));
		Assert.Contains("[load] LoadScreen_Static", log);
		Assert.Equal("BurningSand", LoadScreen.sceneToLoad);
	}

	[Fact]
	public void MapReveal_AMapACrowFoundFadesInLightsItsOrbAndOffersTheTrip() {
		// Frost Wind is found but not yet unveiled, while Burning Sands is both; after the wait
		// the reveal names Frost Wind, lights the third orb and saves the map as unveiled.
		StartTable("UnlockedFrostWind", 1, "UnlockedBurningSands", 1, "UnveiledBurningSands", 1, "Gold", 30);
		Assert.Equal("", Shown("RevealText"));
		Assert.False(MapLocation.tableCamera.orbParticles[2].particleEmitter.emit);
		TestHost.Wait(2.5f);
		Assert.Contains("A new battlefield lies open: Frost Wind Pass!", Shown("RevealText"));
		Assert.Contains("Current gold: 30", Shown("RevealText"));
		Assert.Equal("", Shown("RevealNoGold"));
		Assert.True(MapLocation.tableCamera.orbParticles[2].particleEmitter.emit);
		Assert.Equal(1, PlayerPrefs.GetInt("UnveiledFrostWind"));
		Assert.Single(GameObject.Find("Map").renderer.materials);

		Do("tap RevealYes", "wait 2");
		Assert.Equal("", Shown("RevealText"));
		Assert.Contains("[load] LoadScreen_Static", log);
		Assert.Equal("FrostWind", LoadScreen.sceneToLoad);
	}

	[Fact]
	public void MapReveal_TooLittleGoldShowsTheSmearAndNoClosesThePopup() {
		StartTable("UnlockedBurningSands", 1, "Gold", 10);
		// With 10 gold the Burning Sands reveal shows the no-gold smear; RevealYes only plays
		// notEnoughGold, and RevealNo closes the popup.
		TestHost.Wait(2.5f);
		Assert.Contains("Burning Sands", Shown("RevealText"));
		Assert.Equal("RevealNoGold (shown)", Shown("RevealNoGold"));
		Do("tap RevealYes");
		Assert.Equal("notEnoughGold", LastTableSound().name);
		Assert.NotEqual("", Shown("RevealText"));
		Do("tap RevealNo");
		Assert.Equal("", Shown("RevealText"));
		// Closing hands the UI camera back to the table camera and returns to the free view.
		Assert.Same(MapLocation.tableCamera.camera, UIManager.instance.uiCameras[0].camera);
		Assert.Equal(TableCamera.TableCameraState.FreeView, MapLocation.tableCamera.state);
	}

	[Fact]
	public void Book_OpensShowsQuestsHelpStatsAndCreditsAndTurnsItsPages() {
		StartTable("TotalInvadersKilled", 42, "TotalCoinsLooted", 77, "LongestTimeFrostWindPass", 95);
		Do("tap Book", "wait 1.2");
		Assert.Equal(TableCamera.TableCameraState.ViewingBook, MapLocation.tableCamera.state);
		// The book opens at right page 1; Quests and HelpStats turn to page 3, and their back
		// buttons return to 1.
		Assert.Equal(1, Book().CurrentRightPage);

		Do("tap Quests", "wait 1");
		Assert.Equal(3, Book().CurrentRightPage);
		Assert.Equal(QuestLine(0), Shown("Quest1"));
		Do("tap QuestsBack", "wait 1");
		Assert.Equal(1, Book().CurrentRightPage);

		Do("tap HelpStats", "wait 1");
		Assert.Equal(3, Book().CurrentRightPage);
		// 0:00 played, 42 invaders, 95 seconds shown as 1:35, then 0, then 77 coins.
		Assert.Equal("Stats: 0:00 | 42 | 1:35 | 0 | 77", Shown("Stats"));
		Do("tap HelpBack", "wait 1");

		Do("tap Credits", "wait 1");
		string credits = Shown("CreditsText");
		Assert.Contains("The team", credits);
		Assert.Contains("Helping hands", credits);
		Assert.Contains("Our thanks go to", credits);
		Do("tap Website");
		Assert.Contains(log, l => l.StartsWith("[url] http"));
		// The credits scroll: their y rises within a second.
		float y = GameObject.Find("CreditsText").transform.localPosition.y;
		Do("wait 1");
		Assert.True(GameObject.Find("CreditsText").transform.localPosition.y > y);

		Do("tap BookBack", "wait 1.2");
		Assert.Equal(1, Book().CurrentRightPage);
		Assert.Equal(TableCamera.TableCameraState.FreeView, MapLocation.tableCamera.state);
		Assert.Equal("closeBook", LastTableSound().name);
	}

	[Fact]
	public void Book_OptionsKnobsAndTogglesAreAppliedAndSaved() {
		StartTable();
		Do("tap Book", "wait 1.2", "tap Options", "wait 1.2");
		Assert.Equal(TableCamera.TableCameraState.ViewingLeftPage, MapLocation.tableCamera.state);
		// The music knob sets the table music's volume, and the sound knob sets the listener's
		// volume.
		Do("slide MusicKnob 0.3", "slide SoundKnob 0.5", "frames 10");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(0.3f, GameObject.Find("TableMusic").audio.volume, 3);
		// Blood goes off after one tap; Glyph is tapped twice and ends on.
		Do("tap ToggleBlood", "tap ToggleGlyph", "tap ToggleGlyph", "frames 1");
		Assert.Equal("", Shown("BloodOn"));
		Assert.Equal("GlyphsOn (shown)", Shown("GlyphsOn"));
		Do("tap OptionsBack", "wait 1.2");
		Assert.Equal(TableCamera.TableCameraState.ViewingBook, MapLocation.tableCamera.state);
		Assert.Equal(1, Book().CurrentRightPage);
		// The options are in prefs by the time the page is closed.
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"), 3);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("BloodEnabled"));
		Assert.Equal(1, PlayerPrefs.GetInt("GlyphEnabled"));

		// In the next run the knob and the listener start from the saved values.
		TestHost.Restart();
		Host.Start("BrokenTable");
		TestHost.Frames(2);
		Assert.Equal(0.3f, Book().musicKnob.Value, 3);
		Assert.Equal(0.5f, AudioListener.volume);
	}

	[Fact]
	public void Book_ResetCampaignAsksThenStartsTheCampaignOver() {
		StartTable("CrossesCollected", 5, "LevelLoop", 2);
		// Reset asks first. ResetNo leaves the 5 crosses; ResetYes clears crosses and loop and
		// redraws the third quest line.
		Do("tap Book", "wait 1.2", "tap ResetCampaign", "frames 1");
		Assert.Contains("Start the campaign over?", Shown("ResetCampaignText"));
		Do("tap ResetNo");
		Assert.Equal("", Shown("ResetCampaignText"));
		Assert.Equal(5, SaveState.CrossesCollected);

		Do("tap ResetCampaign", "tap ResetYes");
		Assert.Equal("", Shown("ResetCampaignText"));
		Assert.Equal(0, SaveState.CrossesCollected);
		Assert.Equal(1, SaveState.LevelLoop);
		Assert.Equal(QuestManager.activeQuests[2].questId, SaveState.ActiveQuest2);
		Assert.Equal(QuestLine(2), Shown("Quest3"));
	}

	[Fact]
	public void Book_GameServiceButtonsShowAchievementsAndLeaderboards() {
		StartTable();
		Do("tap Book", "wait 1.2", "tap Achievements", "tap Leaderboards");
		Assert.Contains("PlayGameServices: achievements shown", log);
		Assert.Contains("PlayGameServices: leaderboards shown", log);
	}

	[Fact]
	public void QuestScroll_AfterABattleSlashesTheQuestLevelsUpAndBringsANewQuest() {
		StartTable("CrossesCollected", 2, "LevelLoop", 2);
		// With nothing finished, the scroll leaves within six seconds.
		TestHost.Wait(6f);
		Assert.Empty(Host.Look("QuestScroll"));   // nothing finished: the scroll just leaves
		QuestManager.activeQuests[2] = null;        // a slot left empty, as Init leaves one when no quest is left
		Do("load BrokenTable", "wait 7.5");
		Assert.Empty(Host.Look("QuestScroll"));   // the scroll fills the slot and leaves
		Assert.NotNull(QuestManager.activeQuests[2]);
		QuestManager.Quest done = QuestManager.activeQuests[0];
		done.completed = true;                      // what the battle's StatisticsManager does
		int crosses = done.crossReward;

		// 2 crosses plus the reward pass the 3 that level 1 asks, so the reload levels up. "2+"
		// marks loop 2, and the reward of 500 gold and 2 gems is already paid.
		Do("load BrokenTable", "wait 2");
		Assert.Equal("Smear(Clone) (shown)", Shown("Smear(Clone)"));
		Assert.Contains("You reached level 2+: Militia!", Shown("LevelUpMessage"));
		Assert.Contains("You receive 500 gold and 2 gems.", Shown("LevelUpMessage"));
		Assert.Equal(500, SaveState.Gold);
		Assert.Equal(2, SaveState.Gems);
		Do("wait 2");
		Assert.NotEqual("", Shown("LevelUpMessage"));   // it waits for the confirm
		// After LevelUpOk the crosses are added and the quest is saved as finished and swapped
		// out. One new quest is written on the scroll.
		Do("tap LevelUpOk", "wait 3");
		Assert.Equal(2 + crosses, SaveState.CrossesCollected);
		Assert.Equal("1", SaveState.finishedQuests[done.questId.ToString()].ToString());
		Assert.DoesNotContain(done.questId, new[] { SaveState.ActiveQuest0, SaveState.ActiveQuest1, SaveState.ActiveQuest2 });
		Assert.Single(Host.Look("ScrollNew"), l => l.StartsWith("ScrollNew"));
		Assert.Contains("LEVEL 2", Shown("ScrollLevel"));
		Do("wait 4");
		Assert.Empty(Host.Look("QuestScroll"));
		// The book's quest page lists the new quest in place of the finished one.
		Do("tap Book", "wait 1.2", "tap Quests", "wait 1");
		Assert.Equal(QuestLine(0), Shown("Quest1"));
	}

	[Fact]
	public void RestorePurchases_TheStoreAnswersNothingPaidAndTheRestoreFinishes() {
		StartTable();
		Do("tap Book", "wait 1.2", "tap HelpStats", "wait 1", "tap RestorePurchases");
		// While the store is asked, BookBack is hidden; two frames later the answer holds no
		// purchases, and no caravan is set.
		Assert.Equal("RestoreText: Asking the store for your purchases...", Shown("RestoreText"));
		Assert.Equal("", Shown("BookBack"));
		Do("frames 2");
		Assert.Equal("RestoreText: Your purchases are back.", Shown("RestoreText"));
		Assert.False(SaveState.CaravanBurningSands || SaveState.CaravanFrostWind || SaveState.CaravanTitanSpine);
		Do("tap RestoreOk");
		Assert.Equal("", Shown("RestoreText"));
		Assert.NotEqual("", Shown("BookBack"));

		Do("tap RestorePurchases");
		// The failure shows the store's message wrapped, breaking before "reached," where the line
		// would reach 31 characters, and RestoreOk stays on screen.
		Raise(typeof(StoreKitManager), "restoreTransactionsFailed", "The store could not be reached, try again later");
		Assert.Equal("RestoreText: The store could not be | reached, try again later", Shown("RestoreText"));
		Assert.NotEqual("", Shown("RestoreOk"));
	}

	[Fact]
	public void RestorePurchases_ReenableHelpPopupsClearsTheTutorialFlags() {
		StartTable("SeenMenuTutorial", 1, "SeenEquipmentTutorial", 1, "SeenGameTutorial", 1);
		// ReenableHelp turns all three tutorial flags back off.
		Do("tap Book", "wait 1.2", "tap HelpStats", "wait 1", "tap ReenableHelp");
		Assert.False(SaveState.SeenMenuTutorial || SaveState.SeenEquipmentTutorial || SaveState.SeenGameTutorial);
	}

	[Fact]
	public void RestorePurchases_APaidWestKingdomUnlocksEveryCaravan() {
		TestHost.Fresh();
		// The publisher is set between Fresh and Sit so the table listens to AmazonIAPManager.
		Global.en_publisher = PublisherType.Amazon;
		Sit("UnlockedBurningSands", 1, "UnveiledBurningSands", 1);
		// A westkingdom receipt sets every caravan and CaravanAllMaps, so the Burning Sands ride
		// is free and gold stays 0.
		Raise(typeof(AmazonIAPManager), "purchaseUpdatesRequestSuccessfulEvent",
			new List<string>(), new List<AmazonReceipt> { new AmazonReceipt { sku = "westkingdom" } });
		Assert.True(SaveState.CaravanBurningSands && SaveState.CaravanFrostWind && SaveState.CaravanTitanSpine);
		Assert.True(SaveState.CaravanAllMaps);
		Do("tap BurningSands", "wait 1.2");
		Assert.Contains("Ride to Burning Sands with the caravan?", Shown("MapUndertext"));
		Do("tap MapYes", "wait 1");
		Assert.Equal(0, SaveState.Gold);
		Assert.Equal("BurningSand", LoadScreen.sceneToLoad);
	}
}
