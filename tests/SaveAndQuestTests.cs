/*
 * Checks the save layer and the quest system built on it. SaveState values written in one run come
 * back after a restart, and the item and text tables load under a comma-decimal culture. Quests
 * are picked, replaced and ranked by crosses collected, equipment wears and is repaired, per-map
 * records keep the best, and LoadScreen.WordWrap breaks lines. NewRun and NextRun both call
 * SaveState.Initialize and differ only in TestHost.Fresh versus TestHost.Restart, so a value that
 * survives NextRun has reached the prefs file.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Saving, quests, equipment durability, map records, word wrap.
public class SaveAndQuestTests {
	static void NewRun() {
		TestHost.Fresh();
		SaveState.Initialize();
	}

	// The next run of the game: same prefs file, read again.
	static void NextRun() {
		TestHost.Restart();
		SaveState.Initialize();
	}

	[Fact]
	public void Saving_WhatSaveStateWritesComesBackInTheNextRun() {
		TestHost.Fresh();
		Host.Start("BrokenTable"); // the table's quest scroll loads the save
		Assert.Equal(0, SaveState.Gold);
		SaveState.Gold = 1234;
		SaveState.Gems = 7;
		SaveState.Statues = 2;
		SaveState.UnlockedBurningSands = true;
		SaveState.UnveiledFrostWind = true;
		SaveState.CaravanTitanSpine = true;
		SaveState.MusicVolume = 0.25f;
		SaveState.SoundVolume = 0.5f;
		SaveState.BloodEnabled = false;
		SaveState.SeenGameTutorial = true;
		SaveState.EquippedWeapon = 2;
		SaveState.EquippedShield = 1;
		// One broad sword is bought and worn once; after the restart its durability must read 100
		// minus its damagePerBattle.
		SaveState.BuyItem("swordBroad", 1);
		SaveState.weapons[1].DamageEquipment();
		// The quest counter is written out with an explicit SaveQuestSaveStrings call before the
		// restart.
		SaveState.questSaveStrings["ChestPickedUpAny"] = 3;
		SaveState.SaveQuestSaveStrings();
		SaveState.ArrowHailsSurvived = 4;
		SaveState.TotalInvadersKilled = 40;
		SaveState.HighScore = 999;
		SaveState.MetersWalked = 12.5f;
		SaveState.QuestsCompleted = 3;
		Assert.False(SaveState.SeenItem(SaveState.armors[0]));   // reported new once
		// The three active quest ids are kept so the next run can be checked for the same ones in
		// the same slots.
		int[] quests = { SaveState.ActiveQuest0, SaveState.ActiveQuest1, SaveState.ActiveQuest2 };

		TestHost.Restart();
		Host.Start("BrokenTable");
		Assert.Equal(1234, SaveState.Gold);
		Assert.Equal(7, SaveState.Gems);
		Assert.Equal(2, SaveState.Statues);
		Assert.True(SaveState.UnlockedBurningSands && SaveState.UnveiledFrostWind && SaveState.CaravanTitanSpine);
		// Flags that were never set stay off.
		Assert.False(SaveState.UnlockedFrostWind || SaveState.CaravanBurningSands);
		Assert.Equal(0.25f, SaveState.MusicVolume);
		Assert.Equal(0.5f, SaveState.SoundVolume);
		Assert.False(SaveState.BloodEnabled);
		// Never set, yet on.
		Assert.True(SaveState.GlyphEnabled);
		Assert.True(SaveState.SeenGameTutorial);
		Assert.False(SaveState.SeenMenuTutorial);
		Assert.Equal(2, SaveState.EquippedWeapon);
		Assert.Equal(1, SaveState.EquippedShield);
		Assert.Equal(1, SaveState.weapons[1].ItemOwned);
		Assert.Equal(100 - SaveState.weapons[1].damagePerBattle, SaveState.weapons[1].ItemDurability);
		Assert.Equal(3, SaveState.questSaveStrings["ChestPickedUpAny"]);
		Assert.Equal(4, SaveState.ArrowHailsSurvived);
		Assert.Equal(40, SaveState.TotalInvadersKilled);
		Assert.Equal(999, SaveState.HighScore);
		Assert.Equal(12.5f, SaveState.MetersWalked);
		Assert.Equal(3, SaveState.QuestsCompleted);
		// The second call, in the next run, finds the mark the first call saved.
		Assert.True(SaveState.SeenItem(SaveState.armors[0]));
		Assert.Equal(quests, QuestManager.activeQuests.Select(q => q.questId).ToArray());
	}

	[Fact]
	public void Saving_InventoryAndTextsLoadFromTheirFiles() {
		// The table's numbers read the same on a device whose decimal separator is a comma.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// The German culture writes decimals with a comma, so a culture-bound parse of fractional
		// table values such as 1.5 would misread them. The finally restores the culture even if
		// NewRun throws, so later tests are unaffected.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { NewRun(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.Equal(new[] { 4, 7, 4, 4 }, new[] { SaveState.weapons.Count, SaveState.armors.Count, SaveState.helms.Count, SaveState.shields.Count });
		SaveState.EquipmentIndexItem start = SaveState.weapons[0], broad = SaveState.weapons[1];
		// The starting weapon is owned twice with 200 durability, while the broad sword is not
		// owned.
		Assert.Equal(2, start.ItemOwned);
		Assert.Equal(200, start.ItemDurability);
		Assert.Equal(-1, (int)SaveState.newInventory[start.uniqueName]);
		Assert.Equal(0, broad.ItemOwned);
		Assert.Equal(new[] { 2500, 2, 20, 15 }, new[] { broad.goldCost, broad.requiredLevel, broad.gemCost, broad.damagePerBattle });
		Assert.Equal(3f, broad.statBonus);
		Assert.Equal("helmetEmpty", SaveState.helms[0].uniqueName);
		Assert.Equal(1.5f, SaveState.helms[0].statBonus);
		Assert.Equal("Eagle", SaveState.shields[1].beastName);
		Assert.Contains("\n", start.realFlavorText);
		// Every armor name is armorSet, a set number 1 to 7, Var, then 1 or 2.
		Assert.All(SaveState.armors, a => Assert.Matches("^armorSet[1-7]Var[12]$", a.uniqueName));
		Assert.Contains("#", SaveState.txt["levelUp"]);
		Assert.Contains("\n", SaveState.txt["aNewBattlefield"]);
		Assert.True(SaveState.txt["swipeTexts"].Split(',').Length > 1);
	}

	[Fact]
	public void Quests_InitLoadsQuestsAndLevelsAndPicksThreeActive() {
		NewRun();
		// 30 quests and 10 player levels load, and totalCrossesInGame equals the sum of every
		// level's crossRequirement.
		Assert.Equal(30, QuestManager.questDatabase.Count);
		Assert.Equal(10, QuestManager.playerLevels.Count);
		Assert.Equal(QuestManager.playerLevels.Sum(l => l.crossRequirement), QuestManager.totalCrossesInGame);
		int[] ids = QuestManager.activeQuests.Select(q => q.questId).ToArray();
		// Three distinct active quests, saved in slot order.
		Assert.Equal(3, ids.Distinct().Count());
		Assert.Equal(ids, new[] { SaveState.ActiveQuest0, SaveState.ActiveQuest1, SaveState.ActiveQuest2 });
		// Every quest type and every map level has at least one quest in the database.
		foreach (QuestManager.Quest.QuestType t in System.Enum.GetValues(typeof(QuestManager.Quest.QuestType)))
			Assert.Contains(QuestManager.questDatabase, q => q.type == t);
		foreach (QuestManager.Quest.QuestLevel l in System.Enum.GetValues(typeof(QuestManager.Quest.QuestLevel)))
			Assert.Contains(QuestManager.questDatabase, q => q.level == l);
	}

	[Fact]
	public void Quests_CompletedQuestIsReplacedAndSavedFinished() {
		NewRun();
		QuestManager.Quest done = QuestManager.activeQuests[1];
		done.completed = true;
		// UpdateActiveQuests swaps the completed quest for another, counts it in QuestsCompleted
		// and saves the three slot ids.
		QuestManager.UpdateActiveQuests();
		Assert.Equal(3, QuestManager.activeQuests.Count(q => q != null));
		Assert.DoesNotContain(done, QuestManager.activeQuests);
		Assert.Equal(1, SaveState.QuestsCompleted);
		int[] ids = QuestManager.activeQuests.Select(q => q.questId).ToArray();
		Assert.Equal(ids, new[] { SaveState.ActiveQuest0, SaveState.ActiveQuest1, SaveState.ActiveQuest2 });

		NextRun();
		// After the restart the finished mark reads "1", the slots hold the same ids, and the
		// finished quest is in neither available pool.
		Assert.Equal("1", SaveState.finishedQuests[done.questId.ToString()].ToString());
		Assert.Equal(ids, QuestManager.activeQuests.Select(q => q.questId).ToArray());
		Assert.DoesNotContain(QuestManager.availableQuestsAny.Concat(QuestManager.availableQuestsCrowsLanding), q => q.questId == done.questId);
	}

	/// <summary>
	/// Worked cases: 2 crosses leave level 1 with 2 toward it; 3 reach level 2 with 0 in it, so
	/// level 1 asks for 3; 65 give level 10 with 9 in it.
	/// </summary>
	[Theory]
	[InlineData(2, 1, 2)]
	[InlineData(3, 2, 0)]
	[InlineData(65, 10, 9)]
	public void Quests_LevelFollowsCrossesCollected(int crosses, int level, int crossesInLevel) {
		NewRun();
		// The key is written after Initialize, so the test passes only if both properties follow
		// the key as it changes.
		P31Prefs.SetInt("CrossesCollected", crosses);
		Assert.Equal(level, QuestManager.CurrentPlayerLevel);
		Assert.Equal(crossesInLevel, QuestManager.CrossesForCurrentLevel);
	}

	[Fact]
	public void Quests_EveryCrossCollectedStartsTheNextLoop() {
		NewRun();
		// One cross short of the whole game is still loop 1. The last cross starts loop 2 at level
		// 1 with none in it, shown as one plus; three more full rounds reach loop 5, which shows
		// three pluses.
		SaveState.CrossesCollected = QuestManager.totalCrossesInGame - 1;
		Assert.Equal(1, SaveState.LevelLoop);
		Assert.Equal("", QuestManager.NewGamePluses);
		SaveState.CrossesCollected++;
		Assert.Equal(2, SaveState.LevelLoop);
		Assert.Equal("+", QuestManager.NewGamePluses);
		Assert.Equal(1, QuestManager.CurrentPlayerLevel);
		Assert.Equal(0, QuestManager.CrossesForCurrentLevel);
		for (int i = 0; i < 3; i++) SaveState.CrossesCollected += QuestManager.totalCrossesInGame;
		Assert.Equal(5, SaveState.LevelLoop);
		Assert.Equal("+++", QuestManager.NewGamePluses);
	}

	[Fact]
	public void Quests_ResetCampaignStartsOver() {
		NewRun();
		QuestManager.activeQuests[0].completed = true;
		QuestManager.UpdateActiveQuests();
		SaveState.CrossesCollected = QuestManager.totalCrossesInGame + 5;
		// ResetCampaign zeroes the crosses, returns to loop 1 and level 1, marks every quest
		// unfinished ("0") and saves a fresh set of three.
		QuestManager.ResetCampaign();
		Assert.Equal(0, SaveState.CrossesCollected);
		Assert.Equal(1, SaveState.LevelLoop);
		Assert.Equal(1, QuestManager.CurrentPlayerLevel);
		Assert.All(SaveState.finishedQuests.Values.Cast<object>(), v => Assert.Equal("0", v.ToString()));
		Assert.Equal(3, QuestManager.activeQuests.Count(q => q != null));
		Assert.Equal(QuestManager.activeQuests[2].questId, SaveState.ActiveQuest2);
	}

	[Fact]
	public void Quests_CompletionAmountShowsProgressClamped() {
		NewRun();
		int walk = QuestManager.questDatabase.First(q => q.type == QuestManager.Quest.QuestType.WalkNumMetersTotal && q.level == QuestManager.Quest.QuestLevel.Any).questId;
		int chest = QuestManager.questDatabase.First(q => q.lootObject == QuestManager.Quest.QuestLootObject.Chest && q.type == QuestManager.Quest.QuestType.LootNumObjects).questId;
		int reach = QuestManager.questDatabase.First(q => q.type == QuestManager.Quest.QuestType.ReachNumMeters).questId;
		// 250 on the walk counter reads 250 of 1000; 5 chests against a target of 1 is clamped to
		// 1 of 1; the reach quest, with no counter set, reads 0 of 300.
		SaveState.questSaveStrings["MetersWalkedAny"] = 250;
		SaveState.questSaveStrings["ChestPickedUpFrostWindPass"] = 5;
		Assert.Equal(" (250 of 1000)", QuestManager.QuestCompletionAmount(walk));
		Assert.Equal(" (1 of 1)", QuestManager.QuestCompletionAmount(chest));
		Assert.Equal(" (0 of 300)", QuestManager.QuestCompletionAmount(reach));
	}

	/// <summary>
	/// The name matters: a swordBroad piece's wear shows up in weapons[1] after the restart, while
	/// a swordRusty piece is not worn. goldCost 1000 fixes the repair costs checked below.
	/// </summary>
	static EquipmentPiece Piece(string name, int durability, int damage) {
		EquipmentPiece p = new GameObject(name).AddComponent<EquipmentPiece>();
		p.goldCost = 1000;
		p.currentDurability = durability;
		p.damagePerBattle = damage;
		return p;
	}

	[Fact]
	public void Equipment_DamageBreaksAndRepairCosts() {
		NewRun();
		EquipmentPiece p = Piece("swordBroad", 100, 30);
		// Traced at 30 wear: 100 to 70 is Good with no repair cost; 40 is Damaged at 200 gold; two
		// more wears stop at 0, not -20, and Broken costs 700.
		p.DamageEquipment();
		Assert.Equal(70, p.currentDurability);
		Assert.Equal(EquipmentPiece.DurabilityState.Good, p.EquipmentState());
		Assert.Equal(0, p.GetRepairCost());
		p.DamageEquipment();
		Assert.Equal(EquipmentPiece.DurabilityState.Damaged, p.EquipmentState());
		Assert.Equal(200, p.GetRepairCost());
		p.DamageEquipment();
		p.DamageEquipment();
		Assert.Equal(0, p.currentDurability);
		Assert.Equal(EquipmentPiece.DurabilityState.Broken, p.EquipmentState());
		Assert.Equal(700, p.GetRepairCost());
		// The piece's wear reached the saved entry of the broad sword, weapons[1], which reads 0
		// after the restart.
		NextRun();
		Assert.Equal(0, SaveState.weapons[1].ItemDurability);
		// Repair brings it back to 100 with nothing left to pay.
		p.RepairEquipment();
		Assert.Equal(100, p.currentDurability);
		Assert.Equal(0, p.GetRepairCost());
	}

	[Fact]
	public void Equipment_GearBoughtWithGoldIsNotWorn() {
		NewRun();
		EquipmentPiece p = Piece("swordRusty", 200, 30);
		// After a wear, the rusty sword and the starting weapons[0] both stay at 200.
		p.DamageEquipment();
		Assert.Equal(200, p.currentDurability);
		SaveState.weapons[0].DamageEquipment();
		Assert.Equal(200, SaveState.weapons[0].ItemDurability);
	}

	[Fact]
	public void Equipment_IndexItemDamageIsSavedAndStopsAtZero() {
		NewRun();
		SaveState.EquipmentIndexItem item = SaveState.shields[2];
		SaveState.BuyItem(item.uniqueName, 1);
		// The shield's wear survives a restart, and ten more wears floor its durability at 0.
		item.DamageEquipment();
		NextRun();
		item = SaveState.shields[2];
		Assert.Equal(100 - item.damagePerBattle, item.ItemDurability);
		for (int i = 0; i < 10; i++) item.DamageEquipment();
		Assert.Equal(0, item.ItemDurability);
	}

	[Fact]
	public void MapRecords_KeepTheBestPerMapAndAddToTotals() {
		NewRun();
		QuestManager.Quest.QuestLevel map = QuestManager.Quest.QuestLevel.HellsBog;
		LifetimeStats.perfectSwipes = 4;
		// Five and a half seconds pass before the records; the total played time comes out as 5
		// whole seconds.
		TestHost.Wait(5.5f);
		LifetimeStats.MapStatsUpdate(map, 100, 5, 30, 200);
		// Arguments are map, score, enemies, time and distance, as the checks read them. The lower
		// second score becomes LastScore but not HighScore, the higher enemies and distance win,
		// and the shorter time does not.
		LifetimeStats.MapStatsUpdate(map, 80, 9, 20, 250);
		NextRun();
		Assert.Equal(80, P31Prefs.GetInt("LastScoreHellsBog"));
		Assert.Equal(100, P31Prefs.GetInt("HighScoreHellsBog"));
		Assert.Equal(9, P31Prefs.GetInt("MostEnemiesKilledHellsBog"));
		Assert.Equal(30, P31Prefs.GetInt("LongestTimeHellsBog"));
		Assert.Equal(250, P31Prefs.GetInt("MaxDistanceHellsBog"));
		// Other maps' keys stay untouched.
		Assert.Equal(0, P31Prefs.GetInt("HighScoreCrowsLanding"));
		Assert.Equal(5, SaveState.TotalTimePlayed);
		Assert.Equal(4, SaveState.TotalPerfectSwipes);
	}

	[Fact]
	public void WordWrap_BreaksAtSpacesWithinWidth() {
		// At width 10, "the quick" is 9 characters and adding " brown" would make 15, so the line
		// breaks there. A word longer than the width sits on its own line, and an existing newline
		// is kept.
		Assert.Equal("the quick\nbrown fox\njumps", LoadScreen.WordWrap("the quick brown fox jumps", 10));
		Assert.Equal("a\nunbreakable\nb", LoadScreen.WordWrap("a unbreakable b", 5));
		Assert.Equal("one\ntwo three", LoadScreen.WordWrap("one\ntwo three", 20));
	}
}
