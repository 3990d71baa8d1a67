/*
 * Loads quest and player-level tables from per-region CSV resources. Keeps three active quest
 * slots in step with SaveState and turns collected crosses into a player level. Init loads both
 * tables, seeds the finished-quest map, sorts each unfinished quest that is not in a slot into one
 * available list per level, then fills empty slots from those lists. GetRandomQuest draws from the
 * lists and removes its pick, so ProcessIntoActiveLists must rebuild them after activeQuests
 * changes. UpdateActiveQuests retires completed quests, refills and compacts the slots, and
 * recycles quests once the draw runs dry.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;

public class QuestManager {

    /// <summary>
    /// Every quest parsed from the CSV, in file order. A quest's questId equals its index here, and
    /// the code relies on that wherever it writes questDatabase[id].
    /// </summary>
    public static List<Quest> questDatabase = new List<Quest>();
    /// <summary>
    /// Player levels in table order, so entry n-1 is level n; null until LoadLevelsFromCsv runs.
    /// </summary>
    public static List<PlayerLevel> playerLevels;
    /// <summary>
    /// Three slots that match SaveState.ActiveQuest0, 1 and 2 by position, with null for an empty
    /// slot. IsActiveQuest and UpdateActiveQuests index [0] to [2] directly, so after Init it must
    /// hold exactly three entries.
    /// </summary>
    public static List<Quest> activeQuests = new List<Quest>();

    // Used to generate new quests after completion

    public static List<Quest> availableQuestsAny = new List<Quest>();
    /// <summary>
    /// These per-level lists, like availableQuestsAny above, hold the unfinished quests of one
    /// level that are not in a slot. ProcessIntoActiveLists rebuilds them, and GetRandomQuest and
    /// UpdateActiveQuests remove entries from them.
    /// </summary>
    public static List<Quest> availableQuestsCrowsLanding = new List<Quest>();
    public static List<Quest> availableQuestsFrostWind = new List<Quest>();
    public static List<Quest> availableQuestsBurningSands = new List<Quest>();
    public static List<Quest> availableQuestsTitanSpine = new List<Quest>();
    public static List<Quest> availableQuestsHavensWood = new List<Quest>();
    public static List<Quest>   availableQuestsKrakensReach = new List<Quest>();
    public static List<Quest> availableQuestsHellsBog = new List<Quest>();
    public static List<Quest> availableQuestsDragonsHold = new List<Quest>();
    public static List<Quest> availableQuestsKingTomb = new List<Quest>();

    /// <summary>
    /// The level being played. The counter methods credit a level-bound quest only when its level
    /// matches this value.
    /// </summary>
    public static Quest.QuestLevel currentLevel;
    /// <summary>
    /// Sum of every level's crossRequirement, set by LoadLevelsFromCsv. Collected crosses wrap
    /// around this total when the level is worked out.
    /// </summary>
    public static int totalCrossesInGame;
    public static bool nightMode;
    /// <summary>
    /// Guard so loading and slot filling happen once. LoadQuestsFromCsv appends without clearing
    /// and Init appends three slots, so a second run would duplicate both.
    /// </summary>
    private static bool initialized = false;
    /// <summary>
    /// Order matters here. FillFinishedQuests needs the quest count, and the available lists must
    /// be built before GetRandomQuest draws from them.
    /// </summary>
    public static void Init()
    {
        if (initialized) return;
        initialized = true;

        LoadLevelsFromCsv();
        LoadQuestsFromCsv();
        FillFinishedQuests();
        // This first pass runs while activeQuests is empty, so IsActiveQuest is false for every id
        // and the lists hold all unfinished quests.
        ProcessIntoActiveLists();
        // A saved slot of -1 or -2 counts as unset and gets a fresh pick. GetRandomQuest removes
        // each pick from the lists, so the picks made here differ from each other; it returns -1
        // when nothing is left.
        if (SaveState.ActiveQuest0 == -2 || SaveState.ActiveQuest0 == -1)
        {
            SaveState.ActiveQuest0 = GetRandomQuest();
        }
        if (SaveState.ActiveQuest1 == -2 || SaveState.ActiveQuest1 == -1)
        {
            SaveState.ActiveQuest1 = GetRandomQuest();
        }
        if (SaveState.ActiveQuest2 == -2 || SaveState.ActiveQuest2 == -1)
        {
            SaveState.ActiveQuest2 = GetRandomQuest();
        }
        // -1 still means empty after the pick, so that slot holds null. Any other value is used
        // directly as an index into questDatabase.
        activeQuests.Add(SaveState.ActiveQuest0 == -1 ? null : questDatabase[SaveState.ActiveQuest0]);
        activeQuests.Add(SaveState.ActiveQuest1 == -1 ? null : questDatabase[SaveState.ActiveQuest1]);
        activeQuests.Add(SaveState.ActiveQuest2 == -1 ? null : questDatabase[SaveState.ActiveQuest2]);
        // Second pass now that the slots are filled, so the quests in slots drop out of the
        // available lists.
        ProcessIntoActiveLists();
    }

    /// <summary>
    /// Parses the region's quest table with columns: 0 type keyword, 1 level name, 2 target amount,
    /// 3 loot object or second integer, 4 gold reward, 5 cross reward, 6 name. A row with fewer
    /// than seven fields, or text in a numeric column that is read, makes the indexer or int.Parse
    /// throw.
    /// </summary>
    public static void LoadQuestsFromCsv () {
        // Resources.Load returns null when no asset has this name, and textAsset.text then throws.
        TextAsset textAsset = (TextAsset)Resources.Load("quests_" + SaveState.region);
        StringReader reader = new StringReader(textAsset.text);

        // The first 18 lines are a fixed-size header; quest rows start after them.
        for(int i=0;i<18;i++) {
            reader.ReadLine();
        }
        // Counts only accepted rows, so each id stays equal to the quest's position in
        // questDatabase.
        int questId = 0;
        string line;
        while ((line = reader.ReadLine()) != null) {

            // Splits on every comma, so a quest name that contains a comma keeps only its text
            // before that comma.
            string [] lineblobs = line.Split(new char[] {','});

            // The branches differ only in QuestType. Column 3 is read only for loot and dieBetween
            // rows; the other types pass 0 instead.
            if(lineblobs[0] == "survive") {

                // Literal 0 binds to the int overload, so non-loot quests keep lootObject at its
                // default value, Crow.
                Quest quest = new Quest(
                    Quest.QuestType.SurviveForNumSeconds,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                    );
                questDatabase.Add(quest);

            } else if(lineblobs[0] == "defeat") {

                Quest quest = new Quest(
                    Quest.QuestType.DefeatNumInvaders,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if(lineblobs[0] == "defeatNoRage") {

                Quest quest = new Quest(
                    Quest.QuestType.DefeatNumInvadersNoBloodRage,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if(lineblobs[0] == "loot") {

                // This branch uses the overload that takes a QuestLootObject, so integerValue2
                // stays 0.
                Quest quest = new Quest(
                    Quest.QuestType.LootNumObjects,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    StringToQuestLootObject(lineblobs[3]),
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if(lineblobs[0] == "bloodRageTotal") {

                Quest quest = new Quest(
                    Quest.QuestType.BloodRageTotal,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if(lineblobs[0] == "walk") {

                Quest quest = new Quest(
                    Quest.QuestType.WalkNumMetersTotal,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if(lineblobs[0] == "surviveArrows") {

                Quest quest = new Quest(
                    Quest.QuestType.SurviveArrowHail,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if (lineblobs[0] == "dieBetween") {

                // Only dieBetween reads column 3 as a number, storing it in integerValue2.
                Quest quest = new Quest(
                    Quest.QuestType.DieBetweenSeconds,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    int.Parse(lineblobs[3]),
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if(lineblobs[0] == "resurrect") {

                Quest quest = new Quest(
                    Quest.QuestType.ResurrectNumTimesSingleBattle,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if (lineblobs[0] == "reachMeters") {

                Quest quest = new Quest(
                    Quest.QuestType.ReachNumMeters,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if (lineblobs[0] == "completeWaves") {

                Quest quest = new Quest(
                    Quest.QuestType.CompleteNumWaves,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else if (lineblobs[0] == "completeWavesNoHit") {

                Quest quest = new Quest(
                    Quest.QuestType.CompleteNumWavesNoHit,
                    StringToQuestLevel(lineblobs[1]),
                    int.Parse(lineblobs[2]),
                    0,
                    int.Parse(lineblobs[4]),
                    int.Parse(lineblobs[5]),
                    lineblobs[6],
                    questId
                );
                questDatabase.Add(quest);

            } else {

                // An unknown keyword is logged and the row is skipped. The continue bypasses
                // questId++, so the next accepted row takes this id.
                Debug.Log("ERROR!!!" + questId);
                continue;

            }
            questId++;
        }
    }

    /// <summary>
    /// Parses the region's level table after one header line. Columns 1 to 4 give crossRequirement,
    /// reward, gemReward and title. Column 0 is not read, and level numbers come from row order
    /// starting at 1.
    /// </summary>
    public static void LoadLevelsFromCsv () {

        // A new list replaces the old one, so a reload starts from empty.
        playerLevels = new List<PlayerLevel>();

        TextAsset textAsset = (TextAsset)Resources.Load("levels_" + SaveState.region);
        StringReader reader = new StringReader(textAsset.text);

        reader.ReadLine();
        string line;
        int levelNumber = 1;
        while ((line = reader.ReadLine()) != null) {
            string [] lineblobs = line.Split(new char[] {','});
            // Taken before this row is added, so it sums only the earlier levels. Requirements 10,
            // 20 and 30 give totals of 0, 10 and 30.
            int crossTotal = TotalCrossesUpToCurrentLevel();
            PlayerLevel level = new PlayerLevel();
            level.level = levelNumber;
            level.crossRequirement = int.Parse(lineblobs[1]);
            level.totalCrossRequirement = crossTotal;
            level.reward = int.Parse(lineblobs[2]);
            level.gemReward = int.Parse(lineblobs[3]);
            level.title = lineblobs[4];
            playerLevels.Add(level);
            levelNumber++;
        }
        // Runs after the loop, so it covers every row. With requirements 10, 20 and 30 it is 60.
        totalCrossesInGame = TotalCrossesUpToCurrentLevel(); // Sum crosses in a playthrough
    }

    /// <summary>
    /// Sums crossRequirement over whatever playerLevels holds at the moment. While the table is
    /// loading, that is only the rows read so far.
    /// </summary>
    private static int TotalCrossesUpToCurrentLevel () {
        int sum = 0;
        foreach (PlayerLevel level in playerLevels) {
            sum += level.crossRequirement;
        }
        return sum;
    }

    /// <summary>
    /// For each quest id without an entry, adds one with the id as a string key and 0 as the value.
    /// Recorded values are left alone, then the whole map is written to prefs under
    /// "FinishedQuests".
    /// </summary>
    public static void FillFinishedQuests () {
        for (int i=0; i<questDatabase.Count; i++) {
            if (!SaveState.finishedQuests.ContainsKey (i.ToString ())) {
                SaveState.finishedQuests.Add(i.ToString(), 0); // Not completed
            }
        }
        P31Prefs.setDictionary("FinishedQuests", SaveState.finishedQuests);
    }

    // Call this at the beginning of every level, when any quest is completed, and when changing worlds
    public static void ProcessIntoActiveLists() {
        // Rebuilds every available list from scratch. A quest joins the list for its level only
        // when its finished entry prints as "0" and it is not in a slot. A quest has a single
        // level, so it lands in at most one list. Every id needs an entry in finishedQuests, which
        // FillFinishedQuests provides.
        availableQuestsAny.Clear();
        availableQuestsBurningSands.Clear();
        availableQuestsCrowsLanding.Clear();
        availableQuestsFrostWind.Clear();
        availableQuestsTitanSpine.Clear();
        availableQuestsHavensWood.Clear();
        availableQuestsKrakensReach.Clear();
        availableQuestsHellsBog.Clear();
        availableQuestsDragonsHold.Clear();
        availableQuestsKingTomb.Clear();
        for (int i = 0; i < questDatabase.Count; i++) {
            // Any stored value whose text is not "0" counts as finished.
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.Any &&
                !IsActiveQuest(i)) {
                availableQuestsAny.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.BurningSands &&
                !IsActiveQuest(i)) {
                availableQuestsBurningSands.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.CrowsLanding &&
                !IsActiveQuest(i)) {
                availableQuestsCrowsLanding.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.FrostWindPass &&
                !IsActiveQuest(i)) {
                availableQuestsFrostWind.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.TitanSpine &&
                !IsActiveQuest(i)) {
                availableQuestsTitanSpine.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.HavenWoods &&
                !IsActiveQuest(i)) {
                availableQuestsHavensWood.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.KrakensReach &&
                !IsActiveQuest(i)) {
                availableQuestsKrakensReach.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.HellsBog &&
                !IsActiveQuest(i)) {
                availableQuestsHellsBog.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.DragonsHold &&
                !IsActiveQuest(i)) {
                availableQuestsDragonsHold.Add(questDatabase[i]);
            }
            if (SaveState.finishedQuests[i.ToString()].ToString() == "0" &&
                questDatabase[i].level == Quest.QuestLevel.KingTomb &&
                !IsActiveQuest(i)) {
                availableQuestsKingTomb.Add(questDatabase[i]);
            }
        }
    }

    /// <summary>
    /// Cache for CurrentPlayerLevel: the wrapped cross count last computed, paired with
    /// lastPlayerLevel as the answer. -1 means nothing is cached yet.
    /// </summary>
    private static int lastCrossesCollected = -1;
    private static int lastPlayerLevel;
    /// <summary>
    /// Wraps the cross count into one playthrough, then walks the levels and subtracts each
    /// requirement while it fits. The first level that doesn't fit is the current one, counting
    /// from 1. With requirements 10, 20 and 30 and 25 crosses, 25-10 leaves 15 and 20 doesn't fit,
    /// so the result is level 2.
    /// </summary>
    public static int CurrentPlayerLevel {
        get {
            int crossesToUse = SaveState.CrossesCollected;
            // The repeated subtraction works as a modulo: with a total of 60, 130 crosses wrap to
            // 10. The guard is needed because subtracting a total of 0 would never end.
            if (totalCrossesInGame > 0) {
                while (crossesToUse >= totalCrossesInGame) {
                    crossesToUse -= totalCrossesInGame;
                }
            }
            // The cache is keyed only on the wrapped count.
            if (lastCrossesCollected == crossesToUse) {
                return lastPlayerLevel;
            }

            int crossesTotal = crossesToUse;
            // The loop covers levels 1 to Count. After wrapping, the count is below the sum of all
            // requirements, so the loop returns early whenever that sum is positive.
            int levelCount = playerLevels.Count + 1;
            for (int i = 1; i < levelCount; i++) {
                if (playerLevels[i - 1].crossRequirement <= crossesTotal) {
                    crossesTotal -= playerLevels[i - 1].crossRequirement;
                } else {
                    lastCrossesCollected = crossesToUse;
                    lastPlayerLevel = i;
                    return i;
                }
            }
            // Max level
            lastCrossesCollected = crossesToUse;
            // Reached when every requirement fits, for example with an empty table, which gives
            // level 1.
            lastPlayerLevel = levelCount;
                return levelCount;
            }
        }

        /// <summary>
        /// Adds one "+" for each loop after the first, capped at three. LevelLoop 1 gives an empty
        /// string, 2 gives "+", and 4 or more gives "+++".
        /// </summary>
        public static string NewGamePluses {
            get {
            string nGPString = string.Empty;
            for (int i=1; i<Mathf.Min (SaveState.LevelLoop, 4); i++) {
                nGPString += "+";
            }
            return nGPString;
        }
    }
    /// <summary>
    /// Same count as NewGamePluses, but adds one middle dot per loop instead of a plus.
    /// </summary>
    public static string NewGamePlusesCombat {
        get {
            string nGPString = string.Empty;
            for (int i = 1; i < Mathf.Min(SaveState.LevelLoop, 4); i++) {
                nGPString += '·';
            }
            return nGPString;
        }
    }

    /// <summary>
    /// Crosses earned inside the current level: the wrapped count minus the total required before
    /// that level. With totals 0, 10 and 30 and 25 crosses, the level is 2 and the result is 25 -
    /// 10 = 15.
    /// </summary>
    public static int CrossesForCurrentLevel {
        get {
            int crossesToUse = SaveState.CrossesCollected;
            if (totalCrossesInGame > 0) {
                while (crossesToUse >= totalCrossesInGame) {
                    crossesToUse -= totalCrossesInGame;
                }
            }
            return crossesToUse - playerLevels[CurrentPlayerLevel - 1].totalCrossRequirement;
        }
    }

    /// <summary>
    /// Returns false while no slots exist yet, as during Init's first list build. Otherwise it
    /// reads exactly three slots and skips the null ones.
    /// </summary>
    public static bool IsActiveQuest(int questId) {
        if (activeQuests.Count == 0) {
            return false;
        }
        if (activeQuests[0] != null && activeQuests[0].questId == questId) {
            return true;
        }
        if (activeQuests[1] != null && activeQuests[1].questId == questId) {
            return true;
        }
        if (activeQuests[2] != null && activeQuests[2].questId == questId) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the campaign over: zero crosses, every quest unfinished, three fresh picks and
    /// LevelLoop back to 1. activeQuests is cleared only after the picks, so the first rebuild
    /// still keeps the old slot quests out of the draw. The final rebuild then removes the new slot
    /// quests from the lists.
    /// </summary>
    public static void ResetCampaign() {
        SaveState.CrossesCollected = 0;
        SaveState.finishedQuests.Clear();
        FillFinishedQuests();
        ProcessIntoActiveLists();
        SaveState.ActiveQuest0 = GetRandomQuest();
        SaveState.ActiveQuest1 = GetRandomQuest();
        SaveState.ActiveQuest2 = GetRandomQuest();
        activeQuests.Clear();
        activeQuests.Add(SaveState.ActiveQuest0 == -1 ? null : questDatabase[SaveState.ActiveQuest0]);
        activeQuests.Add(SaveState.ActiveQuest1 == -1 ? null : questDatabase[SaveState.ActiveQuest1]);
        activeQuests.Add(SaveState.ActiveQuest2 == -1 ? null : questDatabase[SaveState.ActiveQuest2]);
        ProcessIntoActiveLists();
        SaveState.LevelLoop = 1;

    }

    // Usually when resetting campaign or buggy quest state
    public static void RefillQuests() {
        // Marks every quest unfinished and rebuilds the lists. activeQuests is left as it is, so
        // quests in slots stay out of the lists.
        SaveState.finishedQuests.Clear(); 
        FillFinishedQuests();
        ProcessIntoActiveLists();
    }

    // Note: It's possible to get a quest for a level you don't have access to yet
    public static int GetRandomQuest() {
        // Builds the pool from the Any list and the per-level lists. The BurningSands, FrostWind
        // and TitanSpine lists join only when their unlock flag is set; the others always join.
        List<Quest> availableQuests = new List<Quest>();
        foreach (Quest quest in availableQuestsAny) {
            availableQuests.Add (quest);
        }
        foreach (Quest quest in availableQuestsCrowsLanding) {
            availableQuests.Add(quest);
        }
        if (SaveState.UnlockedBurningSands) {
            foreach (Quest quest in availableQuestsBurningSands) {
                availableQuests.Add(quest);
            }
        }
        if (SaveState.UnlockedFrostWind) {
            foreach (Quest quest in availableQuestsFrostWind) {
                availableQuests.Add(quest);
            }
        }
        if (SaveState.UnlockedTitanSpine) {
            foreach (Quest quest in availableQuestsTitanSpine) {
                availableQuests.Add(quest);
            }
        }
        foreach (Quest quest in availableQuestsHavensWood) {
            availableQuests.Add(quest);
        }
        foreach (Quest quest in availableQuestsKrakensReach) {
            availableQuests.Add(quest);
        }
        foreach (Quest quest in availableQuestsHellsBog) {
            availableQuests.Add(quest);
        }
        foreach (Quest quest in availableQuestsDragonsHold) {
            availableQuests.Add(quest);
        }
        foreach (Quest quest in availableQuestsKingTomb) {
            availableQuests.Add(quest);
        }

        // -1 tells callers that nothing is left to draw.
        if (availableQuests.Count == 0) {
            return -1;
        }
        // Random.Range with int bounds excludes the upper bound, so each pooled quest is equally
        // likely.
        Quest theQuest = availableQuests[Random.Range(0, availableQuests.Count)];
        // The pick is removed from whichever list holds it, so repeated calls before the next
        // rebuild return different quests. Placing the pick in a slot is left to the caller.
        if (availableQuestsAny.Contains(theQuest)) {
            availableQuestsAny.Remove(theQuest);
        }
        if (availableQuestsBurningSands.Contains(theQuest)) {
            availableQuestsBurningSands.Remove(theQuest);
        }
        if (availableQuestsCrowsLanding.Contains(theQuest)) {
            availableQuestsCrowsLanding.Remove(theQuest);
        }
        if (availableQuestsFrostWind.Contains(theQuest)) {
            availableQuestsFrostWind.Remove(theQuest);
        }
        if (availableQuestsTitanSpine.Contains(theQuest)) {
            availableQuestsTitanSpine.Remove(theQuest);
        }
        if (availableQuestsHavensWood.Contains(theQuest)) {
            availableQuestsHavensWood.Remove(theQuest);
        }
        if (availableQuestsKrakensReach.Contains(theQuest)) {
            availableQuestsKrakensReach.Remove(theQuest);
        }
        if (availableQuestsHellsBog.Contains(theQuest)) {
            availableQuestsHellsBog.Remove(theQuest);
        }
        if (availableQuestsDragonsHold.Contains(theQuest)) {
            availableQuestsDragonsHold.Remove(theQuest);
        }
        if (availableQuestsKingTomb.Contains(theQuest)) {
            availableQuestsKingTomb.Remove(theQuest);
        }
        // questId also serves as the index into questDatabase.
        return theQuest.questId;

    }

    // Replace finished quests with new ones
    public static void UpdateActiveQuests () {
        // Retires completed slots, draws replacements, moves empty slots to the end and syncs the
        // SaveState slot ids. If the draw still leaves a gap, every quest is marked unfinished and
        // the gaps are filled again, so quests recycle.
        int[] questIds = new int[activeQuests.Count];
        for (int i = 0; i < activeQuests.Count; i++) {
            if (activeQuests[i] == null) {
                questIds[i] = -1;
            } else {
                questIds[i] = activeQuests[i].questId;
            }
        }
        int maxActiveQuestNumber = Mathf.Max(questIds);

        // Replace each finished quest with a new one
        for (int i=0; i<activeQuests.Count; i++) {
            // Only slots whose completed flag is set are retired. The finish is saved and the
            // quest is pulled from the available lists.
            if (activeQuests[i] != null && activeQuests[i].completed) {
                // Save quest completion
                SaveState.FinishQuest(activeQuests[i].questId);
                // Remove the active quest from availables
                if (availableQuestsAny.Contains(activeQuests[i])) {
                    availableQuestsAny.Remove(activeQuests[i]);
                }
                if (availableQuestsCrowsLanding.Contains(activeQuests[i])) {
                    availableQuestsCrowsLanding.Remove(activeQuests[i]);
                }
                if (availableQuestsFrostWind.Contains(activeQuests[i])) {
                    availableQuestsFrostWind.Remove(activeQuests[i]);
                }
                if (availableQuestsBurningSands.Contains(activeQuests[i])) {
                    availableQuestsBurningSands.Remove(activeQuests[i]);
                }
                if (availableQuestsTitanSpine.Contains(activeQuests[i])) {
                    availableQuestsTitanSpine.Remove(activeQuests[i]);
                }
                if (availableQuestsHavensWood.Contains(activeQuests[i])) {
                    availableQuestsHavensWood.Remove(activeQuests[i]);
                }
                if (availableQuestsKrakensReach.Contains(activeQuests[i])) {
                    availableQuestsKrakensReach.Remove(activeQuests[i]);
                }
                if (availableQuestsHellsBog.Contains(activeQuests[i])) {
                    availableQuestsHellsBog.Remove(activeQuests[i]);
                }
                if (availableQuestsDragonsHold.Contains(activeQuests[i])) {
                    availableQuestsDragonsHold.Remove(activeQuests[i]);
                }
                if (availableQuestsKingTomb.Contains(activeQuests[i])) {
                    availableQuestsKingTomb.Remove(activeQuests[i]);
                }
                // RemoveAt shifts later slots down, so i-- makes the loop check the same index
                // again. i therefore names the position after earlier removals, and the slot ids
                // set here are rewritten further down.
                activeQuests.RemoveAt (i);
                SaveState.QuestsCompleted++;
                if (i == 0) {
                    SaveState.ActiveQuest0 = -1;
                }
                if (i == 1) {
                    SaveState.ActiveQuest1 = -1;
                }
                if (i == 2) {
                    SaveState.ActiveQuest2 = -1;
                }
                i--;
            }
        }
        int nextId = maxActiveQuestNumber + 1;
        // After the loop the list holds only unfinished quests, so this is the number of slots to
        // refill to get back to three.
        int desiredQuestCount = 3 - activeQuests.Count;
        int forLoopChecker = 0;
        for (int i=0; i<desiredQuestCount; i++) {
            int newQuestId = GetRandomQuest();
            if (newQuestId == -1) { // No more quests
                // The null keeps the slot count right, and the saved id for the position just
                // filled becomes -1.
                activeQuests.Add(null);
                if (activeQuests.Count == 1) {
                    SaveState.ActiveQuest0 = -1;
                }
                if (activeQuests.Count == 2) {
                    SaveState.ActiveQuest1 = -1;
                }
                if (activeQuests.Count == 3) {
                    SaveState.ActiveQuest2 = -1;
                }
            } else {
                activeQuests.Add(questDatabase[newQuestId]);
                // Must follow the Add, since it reads the last entry of activeQuests.
                ResetValuesForMostRecentQuest();
            }

            forLoopChecker++;
        }
        // Move empty slots to the end
        if (activeQuests[0] == null && activeQuests[1] != null) {
            // Three checks push nulls to the back. [null, A, B] becomes [A, B, null] in the first
            // check. [null, null, A] skips the first check, becomes [null, A, null] in the second
            // and [A, null, null] in the third. The checks index [0] to [2], so they rely on
            // exactly three entries.
            activeQuests.RemoveAt(0);
            activeQuests.Add(null);
            SaveState.ActiveQuest0 = activeQuests[0].questId;
            if (activeQuests[1] != null) {
                SaveState.ActiveQuest1 = activeQuests[1].questId;
            } else {
                SaveState.ActiveQuest1 = -1;
            }
        }
        if (activeQuests[1] == null && activeQuests[2] != null) {
            activeQuests.RemoveAt(1);
            activeQuests.Add(null);
            SaveState.ActiveQuest1 = activeQuests[1].questId;
            SaveState.ActiveQuest2 = -1;
        }
        if (activeQuests[0] == null && activeQuests[1] != null) {
            activeQuests.RemoveAt(0);
            activeQuests.Add(null);
            SaveState.ActiveQuest0 = activeQuests[0].questId;
            if (activeQuests[1] != null) {
                SaveState.ActiveQuest1 = activeQuests[1].questId;
            } else {
                SaveState.ActiveQuest1 = -1;
            }
        }
        // Writes the ids of the filled slots to SaveState.
        if (activeQuests[0] != null) {
            SaveState.ActiveQuest0 = activeQuests[0].questId;
        }
        if (activeQuests[1] != null) {
            SaveState.ActiveQuest1 = activeQuests[1].questId;
        }
        if (activeQuests[2] != null) {
            SaveState.ActiveQuest2 = activeQuests[2].questId;
        }
        // A slot that is still empty means the draw ran dry. RefillQuests marks all quests
        // unfinished and rebuilds the lists, then each empty slot is replaced in place by a new
        // pick and keeps its index.
        if (activeQuests[0] == null || activeQuests[1] == null || activeQuests[2] == null) {
            RefillQuests();
            int refillId;
            if (activeQuests[0] == null) {
                activeQuests.RemoveAt(0);
                refillId = GetRandomQuest();
                SaveState.ActiveQuest0 = refillId;
                activeQuests.Insert(0, questDatabase[refillId]);
            }
            if (activeQuests[1] == null) {
                activeQuests.RemoveAt(1);
                refillId = GetRandomQuest();
                SaveState.ActiveQuest1 = refillId;
                activeQuests.Insert(1, questDatabase[refillId]);
            }
            if (activeQuests[2] == null) {
                activeQuests.RemoveAt(2);
                refillId = GetRandomQuest();
                SaveState.ActiveQuest2 = refillId;
                activeQuests.Insert(2, questDatabase[refillId]);
            }
        }


    }

    // Resets the progress counters for the most recently added quest
    public static void ResetValuesForMostRecentQuest() {
        Debug.Log ("ResetValuesForMostRecentQuest()");
        // Reads the last slot, so it must run right after a quest is appended. The key is a prefix
        // plus the level's enum name: "MetersWalked" with Any gives "MetersWalkedAny", the same
        // key WalkedMeters adds to.
        Quest quest = activeQuests[activeQuests.Count - 1];
        // Quest types with no stored counter have no case and are left as they are. Loot quests
        // are reset only for amphora, chest, crow and purse.
        switch (quest.type) {
            case Quest.QuestType.WalkNumMetersTotal:
                SaveState.questSaveStrings["MetersWalked" + quest.level.ToString()] = 0;
                break;
            case Quest.QuestType.BloodRageTotal:
                SaveState.questSaveStrings["TimesEnteredBloodRage" + quest.level.ToString()] = 0;
                break;
            case Quest.QuestType.LootNumObjects:
                if (quest.lootObject == Quest.QuestLootObject.Amphora) {
                    SaveState.questSaveStrings["AmphoraPickedUp" + quest.level.ToString()] = 0;
                } else if (quest.lootObject == Quest.QuestLootObject.Chest) {
                    SaveState.questSaveStrings["ChestPickedUp" + quest.level.ToString()] = 0;
                } else if (quest.lootObject == Quest.QuestLootObject.Crow) {
                    SaveState.questSaveStrings["CrowPickedUp" + quest.level.ToString()] = 0;
                } else if (quest.lootObject == Quest.QuestLootObject.Purse) {
                    SaveState.questSaveStrings["PursePickedUp" + quest.level.ToString()] = 0;
                }
                break;
            case Quest.QuestType.SurviveArrowHail:
                SaveState.questSaveStrings["ArrowHailsSurvived" + quest.level.ToString()] = 0;
                break;
        }
    }

    /// <summary>
    /// Adds one to the blood-rage counter for each slot quest of type BloodRageTotal. Any-level
    /// quests always count; level-bound ones count only while currentLevel matches. The
    /// questSaveStrings values are numeric, since ++ and += apply to them.
    /// </summary>
    public static void EnteredBloodRage() {
        foreach (Quest quest in activeQuests) {
            if (quest.level == Quest.QuestLevel.Any &&
                quest.type == Quest.QuestType.BloodRageTotal) {
                SaveState.questSaveStrings["TimesEnteredBloodRageAny"]++;
            } else if (quest.level == currentLevel &&
                quest.type == Quest.QuestType.BloodRageTotal) {
                SaveState.questSaveStrings["TimesEnteredBloodRage" + quest.level.ToString()]++;
            }
        }
    }

    /// <summary>
    /// Same rule as EnteredBloodRage, applied to SurviveArrowHail quests and the ArrowHailsSurvived
    /// counters.
    /// </summary>
    public static void SurvivedArrowHail() {
        foreach (Quest quest in activeQuests) {
            if (quest.level == Quest.QuestLevel.Any &&
                quest.type == Quest.QuestType.SurviveArrowHail) {
                SaveState.questSaveStrings["ArrowHailsSurvivedAny"]++;
            } else  if (quest.level == currentLevel &&
                quest.type == Quest.QuestType.SurviveArrowHail) {
                SaveState.questSaveStrings["ArrowHailsSurvived" + quest.level.ToString()]++;
            }
        }
    }

    /// <summary>
    /// Adds meters to the MetersWalked counter for each WalkNumMetersTotal slot quest, using the
    /// same Any-or-current-level rule as EnteredBloodRage.
    /// </summary>
    public static void WalkedMeters(int meters) {
        foreach (Quest quest in activeQuests) {
            if (quest.level == Quest.QuestLevel.Any &&
                quest.type == Quest.QuestType.WalkNumMetersTotal) {
                SaveState.questSaveStrings["MetersWalkedAny"] += meters;
            } else if (quest.level == currentLevel &&
                quest.type == Quest.QuestType.WalkNumMetersTotal) {
                SaveState.questSaveStrings["MetersWalked" + quest.level.ToString()] += meters;
            }
        }
    }

    /// <summary>
    /// Maps the CSV level column to QuestLevel by exact, case-sensitive match. Any other text,
    /// including an empty string, becomes Any.
    /// </summary>
    public static Quest.QuestLevel StringToQuestLevel(string s) {
        if (s == "crowsLanding") {
            return Quest.QuestLevel.CrowsLanding;
        }
        if (s == "burningSands") {
            return Quest.QuestLevel.BurningSands;
        }
        if (s == "frostWindPass") {
            return Quest.QuestLevel.FrostWindPass;
        }
        if (s == "titanSpine") {
            return Quest.QuestLevel.TitanSpine;
        }
        if (s == "havenWoods") {
            return Quest.QuestLevel.HavenWoods;
        }
        if (s == "krakensReach") {
            return Quest.QuestLevel.KrakensReach;
        }
        if (s == "hellsBog") {
            return Quest.QuestLevel.HellsBog;
        }
        if (s == "dragonsHold") {
            return Quest.QuestLevel.DragonsHold;
        }
        if (s == "kingTomb") {
            return Quest.QuestLevel.KingTomb;
        }
        return Quest.QuestLevel.Any;
    }

    /// <summary>
    /// Exact-match mapping for the loot column. Only crow, chest, amphora and purse are recognised;
    /// anything else becomes Amphora.
    /// </summary>
    public static Quest.QuestLootObject StringToQuestLootObject(string s) {
        if (s == "crow") {
            return Quest.QuestLootObject.Crow;
        } if (s == "chest") {
            return Quest.QuestLootObject.Chest;
        } if (s == "amphora") {
            return Quest.QuestLootObject.Amphora;
        } if (s == "purse") {
            return Quest.QuestLootObject.Purse;
        }
        return Quest.QuestLootObject.Amphora;
    }

    /// <summary>
    /// One quest row: its type, level, target amount, rewards and id, plus the completed flag that
    /// UpdateActiveQuests checks.
    /// </summary>
    public class Quest {
        /// <summary>
        /// Overload for rows whose column 3 is a number; lootObject keeps its default value.
        /// </summary>
        public Quest(Quest.QuestType t, Quest.QuestLevel l, int val1, int val2, int g, int c, string n, int id) {
            type = t;
            level = l;
            integerValue = val1;
            integerValue2 = val2;
            goldReward = g;
            crossReward = c;
            questName = n;
            questId = id;
        }
        /// <summary>
        /// Overload for loot rows; integerValue2 keeps its default of 0.
        /// </summary>
        public Quest(QuestType t, QuestLevel l, int val1, QuestLootObject o, int g, int c , string n, int id) {
            type = t;
            level = l;
            integerValue = val1;
            lootObject = o;
            goldReward = g;
            crossReward = c;
            questName = n;
            questId = id;
        }
        public string questName;

        public enum QuestType {
            SurviveForNumSeconds,
            DefeatNumInvaders,
            DefeatNumInvadersNoBloodRage,
            LootNumObjects,
            BloodRageTotal,
            WalkNumMetersTotal,
            SurviveArrowHail,
            DieBetweenSeconds,
            ResurrectNumTimesSingleBattle,
            ReachNumMeters,
            CompleteNumWaves,
            CompleteNumWavesNoHit
        }
        public QuestType type;

        /// <summary>
        /// Member names become part of save keys through level.ToString(), so renaming one changes
        /// which counters are read and reset.
        /// </summary>
        public enum QuestLevel {
            Any, // For any type that isn't level based
            CrowsLanding,
            BurningSands,
            FrostWindPass,
            TitanSpine,
            HavenWoods,
            KrakensReach,
            HellsBog,
            DragonsHold,
            KingTomb
        }
        public QuestLevel level;

        /// <summary>
        /// The target amount from column 2, shown as the "of N" total in QuestCompletionAmount.
        /// </summary>
        public int integerValue;

        /// <summary>
        /// StringToQuestLootObject produces only the first four members.
        /// </summary>
        public enum QuestLootObject {
            Crow,
            Chest,
            Amphora,
            Purse,
            LifePotion,
            Orb,
            RagePotion,
            Creature
        }
        public QuestLootObject lootObject;

        /// <summary>
        /// Second number from column 3, set only for dieBetween rows.
        /// </summary>
        public int integerValue2;
        public int goldReward;
        public int crossReward;

        public int questId;
        /// <summary>
        /// Not set by the loading code. UpdateActiveQuests retires slots where this flag is true.
        /// </summary>
        public bool completed;

        /// <summary>
        /// Debug text made of name, type, level, loot object and target.
        /// </summary>
        public override string ToString() {
            return questName + " " + type + " " + level + " " + lootObject + " " + integerValue;
        }
    }

    /// <summary>
    /// One row of the level table. level counts from 1, and totalCrossRequirement sums the
    /// requirements of all earlier levels so CrossesForCurrentLevel can subtract it.
    /// </summary>
    public class PlayerLevel {
        public int level;
        public int crossRequirement;
        public int totalCrossRequirement;
        public int reward;
        public int gemReward;
        public string title;
    }

    /// <summary>
    /// Builds a progress suffix such as " (3 of 5)", with progress clamped to 0..target: 130 meters
    /// walked on a 100-meter quest shows " (100 of 100)". Saved counters use the level-suffixed
    /// keys, and in-battle types read StatisticsManager fields. Types with no case, and loot
    /// objects with no branch, give an empty string.
    /// </summary>
    public static string QuestCompletionAmount(int questId) {
        Quest quest = questDatabase[questId];
        switch (quest.type) {
            case QuestManager.Quest.QuestType.BloodRageTotal:
                return " (" + Mathf.Clamp(SaveState.questSaveStrings["TimesEnteredBloodRage" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
            case QuestManager.Quest.QuestType.DefeatNumInvaders:
                return " (" + Mathf.Clamp(StatisticsManager.enemiesDefeated, 0, quest.integerValue) + " of " + quest.integerValue + ")";
            case QuestManager.Quest.QuestType.DefeatNumInvadersNoBloodRage:
                return " (" + Mathf.Clamp(StatisticsManager.enemiesDefeatedNoRage, 0, quest.integerValue) + " of " + quest.integerValue + ")";
            case QuestManager.Quest.QuestType.LootNumObjects:
                if (quest.lootObject == Quest.QuestLootObject.Amphora) {
                    return " (" + Mathf.Clamp(SaveState.questSaveStrings["AmphoraPickedUp" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
                } else if (quest.lootObject == Quest.QuestLootObject.Chest) {
                    return " (" + Mathf.Clamp(SaveState.questSaveStrings["ChestPickedUp" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
                } else if (quest.lootObject == Quest.QuestLootObject.Crow) {
                    return " (" + Mathf.Clamp(SaveState.questSaveStrings["CrowPickedUp" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
                } else if (quest.lootObject == Quest.QuestLootObject.LifePotion) {
                    return " (" + Mathf.Clamp(SaveState.questSaveStrings["LifePotionPickedUp" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
                } else if (quest.lootObject == Quest.QuestLootObject.RagePotion) {
                    return " (" + Mathf.Clamp(SaveState.questSaveStrings["RagePotionPickedUp" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
                } else if (quest.lootObject == Quest.QuestLootObject.Purse) {
                    return " (" + Mathf.Clamp(SaveState.questSaveStrings["PursePickedUp" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
                }
                break;
            case QuestManager.Quest.QuestType.SurviveArrowHail:
                return " (" + Mathf.Clamp(SaveState.questSaveStrings["ArrowHailsSurvived" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
            case QuestManager.Quest.QuestType.WalkNumMetersTotal:
                return " (" + Mathf.Clamp(SaveState.questSaveStrings["MetersWalked" + quest.level.ToString()], 0, quest.integerValue) + " of " + quest.integerValue + ")";
            case QuestManager.Quest.QuestType.ReachNumMeters:
                // Without a waveManager the progress shows as 0.
                if (StatisticsManager.waveManager) {
                    // The hero's distance is floored to whole meters before clamping.
                    return " (" + Mathf.Clamp(Mathf.FloorToInt (StatisticsManager.waveManager.heroController.DistanceTravelled), 0, quest.integerValue) + " of " + quest.integerValue + ")";
                }
                return " (" + 0 + " of " + quest.integerValue + ")";
            case QuestManager.Quest.QuestType.CompleteNumWaves:
                return " (" + Mathf.Clamp(StatisticsManager.wavesCompleted, 0, quest.integerValue) + " of " + quest.integerValue + ")";
            case QuestManager.Quest.QuestType.CompleteNumWavesNoHit:
                return " (" + Mathf.Clamp(StatisticsManager.wavesCompletedNoHit, 0, quest.integerValue) + " of " + quest.integerValue + ")";
            default:
                return string.Empty;
        }
        return string.Empty;
    }

}
