/*
 * Keeps the player's saved progress in static members backed by P31Prefs key/value storage:
 * currency, equipment, settings, map flags, quest counters and lifetime totals. Initialize runs
 * once and fills the cached fields and inventory hashtables from storage. It then builds the quest
 * counter dictionary, loads the localization text, parses the equipment CSV, starts QuestManager
 * and creates a persistent InfGameCenter object. Properties with a backing field return the cache
 * and write through to storage on set, while the others read and write storage on every call.
 * Cached getters return plain defaults until Initialize has run, so it must come first.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using System.Globalization;

public class SaveState : MonoBehaviour
{
    /// <summary>
    /// Set by the first Initialize call so later calls return at once; without it the equipment
    /// lists would be appended a second time and localization keys added twice.
    /// </summary>
    static bool initialized = false;
    public static int gold;
    public static int gems;
    public static int statues;
    
    static bool bloodEnabled;
    static bool glyphEnabled;
    
    /// <summary>
    /// Equipment catalog lists, filled by LoadInventoryFromCsv in file row order according to each
    /// row's type column; "sword" rows go into weapons.
    /// </summary>
    public static List<EquipmentIndexItem> weapons = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem> axes = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem> armors = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem> helms = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem> shoulders = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem> shields = new List<EquipmentIndexItem>();
    /// <summary>
    /// Maps an item's uniqueName to its purchase type (0 none, 1 gems, 2 gold) and is saved under
    /// "Inventory".
    /// </summary>
    static Hashtable inventory = new Hashtable();
    /// <summary>
    /// Holds the names whose NEW marker has been cleared; only key presence is checked, in the
    /// EquipmentIndexItem constructor.
    /// </summary>
    static Hashtable inventoryNewChecked = new Hashtable();
    /// <summary>
    /// Maps item name to a count that is seeded by the CSV parser with -1 or 0 and raised by
    /// NewBuyItem.
    /// </summary>
    public static Hashtable newInventory = new Hashtable();
    /// <summary>
    /// Maps item name to durability; BuyItem sets it to 100 times the purchase type, so a gold
    /// purchase gives 200, a gem purchase 100 and none 0.
    /// </summary>
    public static Hashtable inventoryWithDurability = new Hashtable();
	
	static bool unlockedBurningSands;
	static bool unveiledBurningSands;
	static bool caravanBurningSands;
	
	static bool unlockedFrostWind;
	static bool unveiledFrostWind;
	static bool caravanFrostWind;
	
	static bool unlockedTitanSpine;
	static bool unveiledTitanSpine;
	static bool caravanTitanSpine;

    public static int Gold
    {
        get { return gold; }
        // The assignment expression updates the cache and hands the same value to storage in one
        // step; the other cached properties use the same pattern.
        set { P31Prefs.SetInt("Gold", gold=value); }
    }

    public static int Gems
    {
        get { return gems; }
        set { P31Prefs.SetInt("Gems", gems=value); }
    }
    
    public static int Statues
    {
        get { return statues; }
        set { P31Prefs.SetInt("Statues", statues=value); }
    }
    
    public static int EquippedWeapon
    {
        // Equipped slots are read straight from storage on each access, so they work even before
        // Initialize and default to 0.
        get { return P31Prefs.GetInt("EquippedWeapon", 0); }
        set { P31Prefs.SetInt("EquippedWeapon", value); }
    }
    
    public static int EquippedArmor
    {
        get { return P31Prefs.GetInt("EquippedArmor", 0); }
        set { P31Prefs.SetInt("EquippedArmor", value); }
    }
    
    public static int EquippedHelm
    {
        get { return P31Prefs.GetInt("EquippedHelm", 0); }
        set { P31Prefs.SetInt("EquippedHelm", value); }
    }
    
    public static int EquippedShoulder
    {
        get { return P31Prefs.GetInt("EquippedShoulder", 0); }
        set { P31Prefs.SetInt("EquippedShoulder", value); }
    }
    
    public static int EquippedShield
    {
        get { return P31Prefs.GetInt("EquippedShield", 0); }
        set { P31Prefs.SetInt("EquippedShield",value); }
    }
    
    public static int CapeColor
    {
        // A cape colour that was never saved reads as 2.
        get { return P31Prefs.GetInt("CapeColor",2); }
        set { P31Prefs.SetInt("CapeColor", value); }
    }
    
    public static float MusicVolume
    {
        //Default to 70% volume.
        get { return P31Prefs.GetFloat("MusicVolume", 0.7f); }
        set { P31Prefs.SetFloat("MusicVolume", value); }
    }
    
    public static float SoundVolume
    {
        get { return P31Prefs.GetFloat("SoundVolume", 1f); }
        set { P31Prefs.SetFloat("SoundVolume", value); }
    }

    public static bool BloodEnabled
    {
        get { return bloodEnabled; }
        // Stored as 1 or 0; Initialize treats a missing key as 1, so blood and glyph start enabled
        // on a fresh save.
        set { P31Prefs.SetInt("BloodEnabled", (bloodEnabled=value)?1:0); }
    }

    public static bool GlyphEnabled
    {
        get { return glyphEnabled; }
        set { P31Prefs.SetInt("GlyphEnabled", (glyphEnabled=value)?1:0); }
    }

    public static bool SeenMenuTutorial
    {
        // Only a stored 1 counts as true; any other value reads false.
        get { return P31Prefs.GetInt("SeenMenuTutorial", 0) == 1; }
        set { P31Prefs.SetInt("SeenMenuTutorial", value ? 1 : 0); }
    }

    public static bool SeenEquipmentTutorial
    {
        get { return P31Prefs.GetInt("SeenEquipmentTutorial", 0) == 1; }
        set { P31Prefs.SetInt("SeenEquipmentTutorial", value ? 1 : 0); }
    }

    public static bool SeenGameTutorial
    {
        get { return P31Prefs.GetInt("SeenGameTutorial", 0) == 1; }
        set { P31Prefs.SetInt("SeenGameTutorial", value ? 1 : 0); }
    }
	
	
	/// <summary>
	/// Each map has three flags (unlocked, unveiled, caravan) that are cached and loaded by
	/// Initialize with false as the default.
	/// </summary>
	public static bool UnlockedBurningSands
    {
        get { return unlockedBurningSands; }
        set { P31Prefs.SetInt("UnlockedBurningSands", (unlockedBurningSands=value)?1:0); }
    }

    public static bool UnveiledBurningSands
    {
        get { return unveiledBurningSands; }
        set { P31Prefs.SetInt("UnveiledBurningSands", (unveiledBurningSands=value)?1:0); }
    }

    public static bool CaravanBurningSands
    {
        get { return caravanBurningSands; }
        set { P31Prefs.SetInt("CaravanBurningSands", (caravanBurningSands=value)?1:0); }
    }

    public static bool UnlockedFrostWind
    {
        get { return unlockedFrostWind; }
        set { P31Prefs.SetInt("UnlockedFrostWind", (unlockedFrostWind=value)?1:0); }
    }

    public static bool UnveiledFrostWind
    {
        get { return unveiledFrostWind; }
        set { P31Prefs.SetInt("UnveiledFrostWind", (unveiledFrostWind=value)?1:0); }
    }

    public static bool CaravanFrostWind
    {
        get { return caravanFrostWind; }
        set { P31Prefs.SetInt("CaravanFrostWind", (caravanFrostWind=value)?1:0); }
    }

    public static bool UnlockedTitanSpine
    {
        get { return unlockedTitanSpine; }
        set { P31Prefs.SetInt("UnlockedTitanSpine", (unlockedTitanSpine=value)?1:0); }
    }

    public static bool UnveiledTitanSpine
    {
        get { return unveiledTitanSpine; }
        set { P31Prefs.SetInt("UnveiledTitanSpine", (unveiledTitanSpine=value)?1:0); }
    }

    public static bool CaravanTitanSpine
    {
        get { return caravanTitanSpine; }
        set { P31Prefs.SetInt("CaravanTitanSpine", (caravanTitanSpine=value)?1:0); }
    }

    public static bool CaravanAllMaps
    {
        get { return P31Prefs.GetInt("CaravanAllMaps", 0) == 1; }
        set { P31Prefs.SetInt("CaravanAllMaps", value ? 1 : 0); }
    }

    public static int ActiveQuest0
    {
        // A quest slot with nothing saved reads as -2.
        get { return P31Prefs.GetInt("ActiveQuest0", -2); }
        set { P31Prefs.SetInt("ActiveQuest0", value); }
    }

    public static int ActiveQuest1
    {
        get { return P31Prefs.GetInt("ActiveQuest1", -2); }
        set { P31Prefs.SetInt("ActiveQuest1", value); }
    }

    public static int ActiveQuest2
    {
        get { return P31Prefs.GetInt("ActiveQuest2", -2); }
        set { P31Prefs.SetInt("ActiveQuest2", value); }
    }

    public static int QuestsCompleted
    {
        get { return P31Prefs.GetInt("QuestsCompleted", 0); }
        set { P31Prefs.SetInt("QuestsCompleted", value); }
    }

    public static int CrossesCollected
    {
        get { return P31Prefs.GetInt("CrossesCollected", 0); }
        set {
            P31Prefs.SetInt("CrossesCollected", value);
            // Reads back the value just written; when it is a multiple of
            // QuestManager.totalCrossesInGame, LevelLoop goes up by one. If that total were 12,
            // setting 12 or 24 would raise it, and so would setting 0.
            if (P31Prefs.GetInt("CrossesCollected", 0) % QuestManager.totalCrossesInGame == 0) {
                LevelLoop++;
            }
        }
    }

    public static int LevelLoop
    {
        // The loop counter starts at 1 when nothing is saved.
        get { return P31Prefs.GetInt("LevelLoop", 1); }
        set { P31Prefs.SetInt("LevelLoop", value); }
    }

    // Need to do these the 'old way' because they are accessed in non-monobehavior scripts like
    // PerLevelSettings.  They'll work fine, but we need to have Initialize() called.

    static int chestPickedUp;
    public static int ChestPickedUp
    {
        get { return chestPickedUp; }
        set { P31Prefs.SetInt("ChestPickedUp", chestPickedUp=value); }
    }

    /// <summary>
    /// Quest counters keyed by a base name joined to a QuestLevel enum name, for example
    /// "ChestPickedUp" plus a level name; the value is the count.
    /// </summary>
    public static Dictionary<string, int> questSaveStrings;

    /// <summary>
    /// Builds questSaveStrings from the hashtable stored under "QuestSaveStrings". If that entry is
    /// absent or lacks any base-key and level-name combination, every combination is recreated at 0
    /// and saved, which drops all old counts. Otherwise every stored key, extra ones included, is
    /// copied over, and each value is turned into text and parsed back to an int.
    /// </summary>
    public static void InitializeQuestSaveStrings() {
        questSaveStrings = new Dictionary<string, int>();
        string[] baseKeys = { "ChestPickedUp", "AmphoraPickedUp", "PursePickedUp", "CrowPickedUp", "LifePotionPickedUp", "RagePotionPickedUp", "MetersWalked", "TimesEnteredBloodRage", "ArrowHailsSurvived" };
        Hashtable existingQuestSaveStrings = P31Prefs.getDictionary("QuestSaveStrings");
        bool rebuildHashtable = false;
        if (existingQuestSaveStrings == null) {
            rebuildHashtable = true;
        } else {
            // The break only leaves the inner level loop; the outer loop goes on and may log more
            // missing keys, but the rebuild decision is already made.
            foreach (string baseKey in baseKeys) {
                foreach (string levelName in Enum.GetNames(typeof(QuestManager.Quest.QuestLevel))) {
                    if (!existingQuestSaveStrings.ContainsKey(baseKey + levelName)) {
                        Debug.Log("Missing key '" + baseKey + levelName + "'.  Need to recreate hashtable.");
                        rebuildHashtable = true;
                        break;
                    }
                }
            }
        }

        if (rebuildHashtable) {
            Debug.Log("Creating / recreating hashtable.");
            foreach (string baseKey in baseKeys) {
                foreach (string levelName in Enum.GetNames(typeof(QuestManager.Quest.QuestLevel))) {
                    questSaveStrings.Add(baseKey + levelName, 0);
                }
            }
            // Saves the fresh set so the next launch finds every key and takes the refresh branch.
            SaveQuestSaveStrings();
        } else {
            Debug.Log("Refreshing questSaveString from hashtable.");
            foreach (string key in existingQuestSaveStrings.Keys) {
                questSaveStrings.Add(key, int.Parse(existingQuestSaveStrings[key].ToString()));
            }
        }
    }

    /// <summary>
    /// Copies the dictionary into a Hashtable because that is the type setDictionary is given, and
    /// writes the whole set each time. It must run after InitializeQuestSaveStrings, since
    /// questSaveStrings is null before then.
    /// </summary>
    public static void SaveQuestSaveStrings() {
        Debug.Log("SaveQuestSaveStrings()");
        Hashtable ht = new Hashtable();
        foreach (string key in questSaveStrings.Keys) {
            ht.Add(key, questSaveStrings[key]);
        }
        P31Prefs.setDictionary("QuestSaveStrings", ht);
    }

    static int amphoraPickedUp;
    public static int AmphoraPickedUp
    {
        get { return amphoraPickedUp; }
        set { P31Prefs.SetInt("AmphoraPickedUp", amphoraPickedUp=value); }
    }
    static int pursePickedUp;
    public static int PursePickedUp
    {
        get { return pursePickedUp; }
        set { P31Prefs.SetInt("PursePickedUp", pursePickedUp=value); }
    }
    static int crowPickedUp;
    public static int CrowPickedUp
    {
        get { return crowPickedUp; }
        set { P31Prefs.SetInt("CrowPickedUp", crowPickedUp=value); }
    }
    static int lifePickedUp;
    public static int LifePotionPickedUp
    {
        get { return lifePickedUp; }
        set { P31Prefs.SetInt("LifePotionPickedUp", lifePickedUp=value); }
    }
    static int ragePickedUp;
    public static int RagePotionPickedUp
    {
        get { return ragePickedUp; }
        set { P31Prefs.SetInt("RagePotionPickedUp", ragePickedUp=value); }
    }
    /// <summary>
    /// Unlike the other per-quest counters, this one is a float and is stored with SetFloat.
    /// </summary>
    static float metersWalked;
    public static float MetersWalked
    {
        get { return metersWalked; }
        set { P31Prefs.SetFloat("MetersWalked", metersWalked=value); }
    }
    static int timesEnteredBloodRage;
    public static int TimesEnteredBloodRage
    {
        get { return timesEnteredBloodRage; }
        set { P31Prefs.SetInt("TimesEnteredBloodRage", timesEnteredBloodRage=value); }
    }
    static int arrowHailsSurvived;
    public static int ArrowHailsSurvived
    {
        get { return arrowHailsSurvived; }
        set { P31Prefs.SetInt("ArrowHailsSurvived", arrowHailsSurvived=value); }
    }

    static int totalCrowsMurdered;
    public static int TotalCrowsMurdered
    {
        get { return totalCrowsMurdered; }
        set { P31Prefs.SetInt("TotalCrowsMurdered", totalCrowsMurdered=value); }
    }
    static int totalCoinsLooted;
    public static int TotalCoinsLooted
    {
        get { return totalCoinsLooted; }
        set { P31Prefs.SetInt("TotalCoinsLooted", totalCoinsLooted=value); }
    }
    static int totalMetersWalked;
    /// <summary>
    /// This lifetime total is an int, unlike the float MetersWalked above.
    /// </summary>
    public static int TotalMetersWalked
    {
        get { return totalMetersWalked; }
        set { P31Prefs.SetInt("TotalMetersWalked", totalMetersWalked=value); }
    }
    static int highScore;
    public static int HighScore
    {
        get { return highScore; }
        set { P31Prefs.SetInt("HighScore", highScore=value); }
    }
    static int totalTimePlayed;
    public static int TotalTimePlayed
    {
        get { return totalTimePlayed; }
        set { P31Prefs.SetInt("TotalTimePlayed", totalTimePlayed=value); }
    }
    static int totalInvadersKilled;
    public static int TotalInvadersKilled
    {
        get { return totalInvadersKilled; }
        set { P31Prefs.SetInt("TotalInvadersKilled", totalInvadersKilled=value); }
    }
    static int totalPerfectSwipes;
    public static int TotalPerfectSwipes
    {
        get { return totalPerfectSwipes; }
        set { P31Prefs.SetInt("TotalPerfectSwipes", totalPerfectSwipes=value); }
    }
    static int totalHailsSurvived;
    /// <summary>
    /// The storage key is "TotalHailsSurvived", which is spelled differently from the property
    /// name; search for the key when tracing saved data.
    /// </summary>
    public static int TotalHailsSurivived
    {
        get { return totalHailsSurvived; }
        set { P31Prefs.SetInt("TotalHailsSurvived", totalHailsSurvived=value); }
    }


    static Dictionary<string, int> ap;

    /// <summary>
    /// Localization text keyed by string, filled by LoadLocalizationText; region holds the language
    /// code it returned, which also picks the inventory CSV.
    /// </summary>
    public static Dictionary<string, string> txt = new Dictionary<string, string>();
    public static string region = "en";

    public static bool isLowEndDevice = false;

    public static bool poppedMenuTutorial = false;

    /// <summary>
    /// Maps a quest id, as a string, to 1 once FinishQuest has been called for it.
    /// </summary>
    public static Hashtable finishedQuests = new Hashtable();
    
    /// <summary>
    /// Loads all saved state and sets up the dependent systems in a fixed order. Hashtables come
    /// first because the CSV parser and the EquipmentIndexItem constructor read them. The cached
    /// counters must be read before the quest dictionary is built. region must be set before
    /// LoadInventoryFromCsv uses it to name the resource. Later calls return at once.
    /// </summary>
    public static void Initialize()
    {
        if(initialized)
        {
            return;
        }
        initialized = true;
        FlurryBinding.startSession("YOUR_FLURRY_API_KEY");
        FlurryBinding.startSession("YOUR_FLURRY_API_KEY");
        FlurryBinding.setSessionReportsOnCloseEnabled(true);
        FlurryBinding.setSessionReportsOnPauseEnabled(true);

        // getDictionary gives null when nothing is saved under the key; each null is swapped for
        // an empty Hashtable so later indexing and Contains calls have a table to work on.
        finishedQuests = P31Prefs.getDictionary("FinishedQuests");
        if (finishedQuests == null) {
            finishedQuests = new Hashtable();
        }

        inventory = P31Prefs.getDictionary("Inventory");
        inventoryWithDurability = P31Prefs.getDictionary("InventoryWithDurability");
        if(inventoryWithDurability == null)
        {
            inventoryWithDurability = new Hashtable();
        }
        if(inventory == null)
        {
            inventory = new Hashtable();
        }
        inventoryNewChecked = P31Prefs.getDictionary("InventoryNewChecked");
        if(inventoryNewChecked == null)
        {
            inventoryNewChecked = new Hashtable();
        }
        newInventory = P31Prefs.getDictionary("NewInventory");
        if(newInventory == null )
        {
            newInventory = new Hashtable();
        }


        // A missing key defaults to 1 here, so both options are on for a new player.
        bloodEnabled = P31Prefs.GetInt("BloodEnabled", 1)==1;
        glyphEnabled = P31Prefs.GetInt("GlyphEnabled", 1)==1;

        gold = P31Prefs.GetInt("Gold", 0);
        gems = P31Prefs.GetInt("Gems", 0);
        statues = P31Prefs.GetInt("Statues", 0);

        unlockedBurningSands = P31Prefs.GetInt("UnlockedBurningSands", 0)==1;
        unveiledBurningSands = P31Prefs.GetInt("UnveiledBurningSands", 0)==1;
        caravanBurningSands = P31Prefs.GetInt("CaravanBurningSands", 0)==1;

        unlockedFrostWind = P31Prefs.GetInt("UnlockedFrostWind", 0)==1;
        unveiledFrostWind = P31Prefs.GetInt("UnveiledFrostWind", 0)==1;
        caravanFrostWind = P31Prefs.GetInt("CaravanFrostWind", 0)==1;

        unlockedTitanSpine = P31Prefs.GetInt("UnlockedTitanSpine", 0)==1;
        unveiledTitanSpine = P31Prefs.GetInt("UnveiledTitanSpine", 0)==1;
        caravanTitanSpine = P31Prefs.GetInt("CaravanTitanSpine", 0)==1;

        chestPickedUp = P31Prefs.GetInt("ChestPickedUp", 0);
        // questSaveStrings initialized below in InitializeQuestSaveStrings()
        amphoraPickedUp = P31Prefs.GetInt("AmphoraPickedUp", 0);
        pursePickedUp = P31Prefs.GetInt("PursePickedUp", 0);
        crowPickedUp = P31Prefs.GetInt("CrowPickedUp", 0);
        lifePickedUp = P31Prefs.GetInt("LifePotionPickedUp", 0);
        ragePickedUp = P31Prefs.GetInt("RagePotionPickedUp", 0);
        metersWalked = P31Prefs.GetFloat("MetersWalked", 0);
        timesEnteredBloodRage = P31Prefs.GetInt("TimesEnteredBloodRage", 0);
        arrowHailsSurvived = P31Prefs.GetInt("ArrowHailsSurvived", 0);

        totalCrowsMurdered = P31Prefs.GetInt("TotalCrowsMurdered", 0);
        totalCoinsLooted = P31Prefs.GetInt("TotalCoinsLooted", 0);
        totalMetersWalked = P31Prefs.GetInt("TotalMetersWalked", 0);
        highScore = P31Prefs.GetInt("HighScore", 0);
        totalTimePlayed = P31Prefs.GetInt("TotalTimePlayed", 0);
        totalInvadersKilled = P31Prefs.GetInt("TotalInvadersKilled", 0);
        totalPerfectSwipes = P31Prefs.GetInt("TotalPerfectSwipes", 0);
        totalHailsSurvived = P31Prefs.GetInt("TotalHailsSurvived", 0);

        // Init quest save strings needs to be called after
        // ChestPickedUp etc variables have been initialized.
        InitializeQuestSaveStrings();

        // The returned language code becomes region, which is then used for the "inventory_"
        // resource name in LoadInventoryFromCsv.
        region = LoadLocalizationText();
        LoadInventoryFromCsv();
        QuestManager.Init();

        // The object survives scene loads; the component is added and then initialized explicitly
        // on the same object.
        GameObject go = new GameObject();
        MonoBehaviour.DontDestroyOnLoad(go);
        go.name = "InfGameCenter";
        go.AddComponent<InfGameCenter>();
        go.GetComponent<InfGameCenter>().Initialize();
    }
    
    /// <summary>
    /// Records the purchase type and sets durability to 100 × type, then saves the inventory;
    /// UpdateInventoryDurability saves the durability table itself. For example, type 2 stores 2
    /// and a durability of 200.
    /// </summary>
    public static void BuyItem(string item, int purchaseType)
    {
        inventory[item] = purchaseType; //0 = no purchase, 1 = gem purchase, 2 = gold purchase
        UpdateInventoryDurability(item, 100*purchaseType);
        P31Prefs.setDictionary("Inventory", inventory);
    }
    
    public static bool InventoryContains(string item)
    {
        return inventory.Contains(item);
    }
    
    /// <summary>
    /// Convert.ToInt32 of a missing entry (null) gives 0, so an unknown item goes from 0 to 1, and
    /// an item seeded at -1 goes to 0. The new count is saved right away.
    /// </summary>
    public static void NewBuyItem(string item)
    {
        int amt = System.Convert.ToInt32(newInventory[item]);
        Debug.Log(amt);
        amt++;
        newInventory[item] = amt;
        P31Prefs.setDictionary("NewInventory", newInventory);
    }

    /// <summary>
    /// Overwrites the stored durability and saves the whole durability table.
    /// </summary>
    public static void UpdateInventoryDurability(string name, int durability, bool permanent = false)
    {
        inventoryWithDurability[name] = durability;
        P31Prefs.setDictionary("InventoryWithDurability", inventoryWithDurability);
    }
    
    /// <summary>
    /// Saves newInventory after callers have changed counts directly, for example through
    /// EquipmentIndexItem.TotalInInventory, which does not save on its own.
    /// </summary>
    public static void NewSpendItems()
    {
        P31Prefs.setDictionary("NewInventory", newInventory);
    }



    /*
     * Checks if the player is at the appropriate level to view the item, the player doesn't already have it, and disables the "NEW" icon. It's a gear check. 
     */
    public static bool SeenItem(EquipmentIndexItem item)
    {
        // All three conditions must hold for the one false result. For example, an unseen, unowned
        // item with required level 5 gives false the first time the player is at level 5 or
        // higher, and true from then on. Items above the player's level or already owned give true
        // without being marked.
        if(!item.seenItem && QuestManager.CurrentPlayerLevel>=item.requiredLevel && !item.owned)
        {
            // Item has never been seen before and it has now become available to see.  Report it as unseen once
            // and save it off so we don't see it again.
            item.seenItem = true;
            inventoryNewChecked[item.uniqueName] = true;
            P31Prefs.setDictionary("InventoryNewChecked", inventoryNewChecked);
            return false;
        }
        return true;

    }

    /// <summary>
    /// The id is stored as its string form, so FinishQuest(3) sets key "3" to 1 and saves the
    /// table.
    /// </summary>
    public static void FinishQuest(int questId) {
        finishedQuests[questId.ToString()] = 1;
        P31Prefs.setDictionary("FinishedQuests", finishedQuests);
    }

    /// <summary>
    /// One catalog entry whose fields come from a CSV row. Its properties are views into the shared
    /// static hashtables keyed by uniqueName. Their setters change memory only; saving happens
    /// through BuyItem, UpdateInventoryDurability or NewSpendItems.
    /// </summary>
    public class EquipmentIndexItem
    {
        public bool haveItem;
        public string uniqueName;
        public string displayName;
        public string realFlavorText;
        public int requiredLevel;
        public bool seenItem;
        public int goldCost;
        public int currentDurability;
        public int damagePerBattle;
        public int gemCost;
        public bool owned;
        public string beastName;

        public float statBonus;

        public bool permanent;

        public int ItemOwned
        {
            // A name missing from the table converts from null to 0.
            get { return Convert.ToInt32(inventory[uniqueName]); }
            set { inventory[uniqueName]=value; }
        }

        public int ItemDurability
        {
            get { return Convert.ToInt32(inventoryWithDurability[uniqueName]); }
            set { inventoryWithDurability[uniqueName]=value; }
        }

        public int TotalInInventory
        {
            get { return Convert.ToInt32(newInventory[uniqueName]); }
            set { newInventory[uniqueName]=value; }
        }

        public EquipmentIndexItem(string s)
        {
            uniqueName = s;
            // The seen state carries across launches because inventoryNewChecked is loaded from
            // storage before the CSV is parsed.
            seenItem = inventoryNewChecked.Contains(s);
        }

        public override string ToString()
        {
            return this.uniqueName + " " + this.haveItem;
        }

        /// <summary>
        /// Only durability at or below 100 is reduced, so a gold-bought item at 200 never wears
        /// down. For example, 100 with damagePerBattle 15 becomes 85, and 10 with 15 is clamped to
        /// 0. The result is then saved.
        /// </summary>
        public void DamageEquipment()
        {
            if (this.ItemDurability <= 100) {
                this.ItemDurability -= this.damagePerBattle;
            }
            if (this.ItemDurability < 0)
                this.ItemDurability = 0;
            UpdateInventoryDurability(this.uniqueName, this.ItemDurability);
        }
    }

    /// <summary>
    /// Reads the "inventory_"+region CSV and skips its first line as a header. Columns are: 0 name,
    /// 1 type, 2 gold cost, 3 flag, 4 required level, 5 stat bonus, 6 gem cost, 7 damage per
    /// battle, 8 display name, and 9 flavor text. Shield rows instead put a beast name at 9 and
    /// flavor text at 10. A flag of 1 grants the item as a gold purchase when it is not owned and
    /// seeds its count at -1.
    /// </summary>
    public static void LoadInventoryFromCsv()
    {        
        TextAsset ta = (TextAsset) Resources.Load("inventory_"+SaveState.region);
        StringReader sr = new StringReader(ta.text);
        string s = sr.ReadLine();
        // Captured before the loop because the loop adds entries. When newInventory starts empty
        // every row is added; otherwise only names not yet present are added, which keeps saved
        // counts.
        bool newInventoryWasEmpty = newInventory.Count == 0;
        while((s = sr.ReadLine())!=null)
        {
            // Fields are split on plain commas, so no field may contain a comma; a line break in
            // text is written as "(nl)".
            string[] ar = s.Split(',');

            // Rows whose type matches no case are read and ignored.
            switch(ar[1])
            {
                case "sword":
                weapons.Add(new EquipmentIndexItem(ar[0]));
                weapons[weapons.Count-1].uniqueName = ar[0];
                // An item seen for the first time is entered with type 0, which gives it an
                // inventory entry and a durability of 0.
                if(!InventoryContains(weapons[weapons.Count-1].uniqueName))
                {
                    BuyItem(weapons[weapons.Count-1].uniqueName, 0);
                }
                // After the step above the name is always present, so this test comes down to
                // ItemOwned == 0, so a flagged item that is not owned becomes a gold purchase with
                // durability 200.
                if(!InventoryContains(weapons[weapons.Count-1].uniqueName) || weapons[weapons.Count-1].ItemOwned==0)
                {
                    if(int.Parse(ar[3])==1)
                    {
                        BuyItem(weapons[weapons.Count-1].uniqueName, 2);
                    }
                }
                weapons[weapons.Count-1].goldCost = int.Parse(ar[2]);
                if (newInventoryWasEmpty || !newInventory.Contains(ar[0]))
                    newInventory.Add(ar[0], int.Parse(ar[3]) == 1 ? -1 : 0);
                    
                weapons[weapons.Count-1].requiredLevel = int.Parse(ar[4]);
                // Invariant culture keeps "1.5" parsing with a dot as the decimal separator
                // whatever the device locale.
                weapons[weapons.Count-1].statBonus = float.Parse(ar[5], CultureInfo.InvariantCulture);
                weapons[weapons.Count-1].gemCost = int.Parse(ar[6]);
                weapons[weapons.Count-1].displayName = ar[8];
                weapons[weapons.Count-1].damagePerBattle = int.Parse(ar[7]);
                string fla = ar[9].Replace("(nl)", "\n");
                weapons[weapons.Count - 1].realFlavorText = fla;
                break;
                case "armor":
                armors.Add(new EquipmentIndexItem(ar[0]));
                armors[armors.Count-1].uniqueName = ar[0];
                if(!InventoryContains(armors[armors.Count-1].uniqueName))
                {
                    BuyItem(armors[armors.Count-1].uniqueName, 0);
                }
                if(!InventoryContains(armors[armors.Count-1].uniqueName) || armors[armors.Count-1].ItemOwned==0)
                {
                    if(int.Parse(ar[3])==1)
                    {
                        BuyItem(armors[armors.Count-1].uniqueName, 2);
                    }
                }
                armors[armors.Count-1].goldCost = int.Parse(ar[2]);
                if (newInventoryWasEmpty || !newInventory.Contains(ar[0]))
                    newInventory.Add(ar[0], int.Parse(ar[3]) == 1 ? -1 : 0);
                armors[armors.Count-1].requiredLevel = int.Parse(ar[4]);
                armors[armors.Count-1].statBonus = float.Parse(ar[5], CultureInfo.InvariantCulture);
                armors[armors.Count-1].gemCost = int.Parse(ar[6]);
                armors[armors.Count - 1].displayName = ar[8];
                armors[armors.Count - 1].damagePerBattle = int.Parse(ar[7]);
                armors[armors.Count - 1].realFlavorText = ar[9].Replace("(nl)", "\n");

                // A gold-purchased armor has its durability reset to 200 on every load; the
                // property change alone would not be saved, so UpdateInventoryDurability is called
                // too.
                if (armors[armors.Count - 1].ItemOwned == 2) {
                    armors[armors.Count - 1].ItemDurability = 200;
                    UpdateInventoryDurability(ar[0], 200);
                }
                
                break;
                case "helm":
                helms.Add(new EquipmentIndexItem(ar[0]));
                helms[helms.Count-1].uniqueName = ar[0];
                if(!InventoryContains(helms[helms.Count-1].uniqueName))
                {
                    BuyItem(helms[helms.Count-1].uniqueName, 0);
                }
                if(!InventoryContains(helms[helms.Count-1].uniqueName) || helms[helms.Count-1].ItemOwned==0)
                {
                    if(int.Parse(ar[3])==1)
                    {
                        BuyItem(helms[helms.Count-1].uniqueName, 2);
                    }
                }
                helms[helms.Count-1].goldCost = int.Parse(ar[2]);
                if (newInventoryWasEmpty || !newInventory.Contains(ar[0]))
                    newInventory.Add(ar[0], int.Parse(ar[3]) == 1 ? -1 : 0);
                    
                helms[helms.Count-1].requiredLevel = int.Parse(ar[4]);
                helms[helms.Count-1].statBonus = float.Parse(ar[5], CultureInfo.InvariantCulture);
                helms[helms.Count-1].gemCost = int.Parse(ar[6]);
                helms[helms.Count - 1].displayName = ar[8];
                helms[helms.Count - 1].damagePerBattle = int.Parse(ar[7]);
                helms[helms.Count - 1].realFlavorText = ar[9].Replace("(nl)", "\n");
                break;
                
                case "shield":
                shields.Add(new EquipmentIndexItem(ar[0]));
                shields[shields.Count-1].uniqueName = ar[0];
                if(!InventoryContains(shields[shields.Count-1].uniqueName))
                {
                    BuyItem(shields[shields.Count-1].uniqueName, 0);
                }
                if(!InventoryContains(shields[shields.Count-1].uniqueName) || shields[shields.Count-1].ItemOwned==0)
                {
                    if(int.Parse(ar[3])==1)
                    {
                        BuyItem(shields[shields.Count-1].uniqueName, 2);
                    }
                }
                shields[shields.Count-1].goldCost = int.Parse(ar[2]);
                if (newInventoryWasEmpty || !newInventory.Contains(ar[0]))
                    newInventory.Add(ar[0], int.Parse(ar[3]) == 1 ? -1 : 0);
                    
                shields[shields.Count-1].requiredLevel = int.Parse(ar[4]);
                shields[shields.Count-1].statBonus = float.Parse(ar[5], CultureInfo.InvariantCulture);
                shields[shields.Count-1].gemCost = int.Parse(ar[6]);
                shields[shields.Count-1].damagePerBattle = int.Parse(ar[7]);
                shields[shields.Count - 1].displayName = ar[8];
                shields[shields.Count - 1].beastName = ar[9];
                shields[shields.Count - 1].realFlavorText = ar[10].Replace("(nl)", "\n");
                break;
            }
            
        }
        // Saves the seeded counts once, after all rows have been processed.
        P31Prefs.setDictionary("NewInventory", newInventory);
    }
    
    /// <summary>
    /// Reads the language from Unity PlayerPrefs, not P31Prefs, defaulting to "en", and loads
    /// "localization_"+language. Blank lines and lines starting with '*' are skipped, and every
    /// other line must hold key|text. For example, "greet|Hi(nl)there" stores "Hi\nthere" under
    /// "greet". A repeated key makes Add throw.
    /// </summary>
    public static string LoadLocalizationText()
    {
        var language = PlayerPrefs.GetString("language", "en");
        
        TextAsset ta = (TextAsset) Resources.Load("localization_"+language);
        StringReader sr = new StringReader(ta.text);
        while (true)
        {
            string s = sr.ReadLine();
            if (s == null) break;
            if(s.Length == 0 || s[0]=='*') continue;
            string[] ar = s.Split('|');
            txt.Add(ar[0], ar[1].Replace("(nl)","\n"));
        }

        return language;
    }
}
