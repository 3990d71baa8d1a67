/*
 * A marker on the table-top world map that fades its area name in and out, fills the shared map
 * info panel when chosen, charges gold or grants free travel, and plays a dagger-drop animation
 * before handing the chosen scene to the loader. A tap reaches AreaButtonPressed, which checks
 * lock and discovery flags and then asks the table camera to run the method named after the area
 * button. Initialize fills the shared MapHudInfo and decides freeEntry. YesButton charges gold
 * unless entry is free and calls EnterArea, whose tween completes into DaggerDropped, which writes
 * the level choice into LoadScreen and QuestManager statics. The static tableCamera is shared by
 * every marker and must be assigned before any button fires.
 */
using System;
using System.Collections;
using UnityEngine;

public class MapLocation : MonoBehaviour
{
    public QuestManager.Quest.QuestLevel levelForQuests;

    public GameObject areaButton;

    public GameObject entryButton;

    public Transform dagger;

    public Transform daggerStartLocation;

    public Transform daggerDropLocation;

    public string areaName;

    public string sceneName;

    public string nightAreaName;

    public string nightSceneName;

    public int mapId;

    public string requiresCrowFromMap;

    public MapHudInfo mapHudInfo;

    public SpriteText mapName3d;

    public SpriteText mapName3dShadow;

    /// <summary>
    /// While true, Update fades the 3D name toward full opacity; while false, it fades the name
    /// back out.
    /// </summary>
    public bool viewingMapInfo;

    /// <summary>
    /// Alpha of the 3D name, from 0 to 1. It moves by 0.5 per second, so a full fade takes 2
    /// seconds.
    /// </summary>
    private float textVisibility;

    public bool isLocked;

    /// <summary>
    /// Static, so all markers share one camera reference.
    /// </summary>
    public static TableCamera tableCamera;

    /// <summary>
    /// Once set by EnterArea, further EnterArea calls return early, so a second dagger tween cannot
    /// start on top of the first.
    /// </summary>
    private bool tweening;

    [NonSerialized]
    public float firstTapTime;

    private string infoText;

    public bool instantEntry;

    /// <summary>
    /// Decided by Initialize and read by YesButton, so Initialize must run first for the price
    /// check to be right.
    /// </summary>
    private bool freeEntry;

    private void Awake()
    {
        // Locked markers keep whatever name colors and entry button state they were authored with.
        if (isLocked)
        {
            return;
        }

        instantEntry = false;
        // The name and its shadow start fully transparent so Update can fade them in.
        mapName3d.SetColor(new Color(1f, 1f, 1f, 0f));
        mapName3dShadow.SetColor(new Color(0f, 0f, 0f, 0f));
        entryButton.active = false;
    }

    private void Update()
    {
        if (isLocked)
        {
            return;
        }

        if (mapName3d)
        {
            // At a frame time of 0.02 s this adds or subtracts 0.01, so a fade takes 100 such
            // frames.
            textVisibility += Time.deltaTime * (viewingMapInfo ? 1 : -1) * 0.5f;
            textVisibility = Mathf.Clamp(textVisibility, 0f, 1f);
            // Colors are pushed only while a fade is in progress, so an idle marker does no
            // per-frame SetColor calls.
            if (textVisibility != 0f && textVisibility != 1f)
            {
                mapName3d.SetColor(new Color(1f, 1f, 1f, textVisibility));
                mapName3dShadow.SetColor(new Color(0f, 0f, 0f, textVisibility));
            }
        }
    }

    public void Initialize()
    {
        // Instant entry skips the info panel and the gold check and goes straight to the dagger
        // animation.
        if (instantEntry)
        {
            EnterArea();
        }
        else
        {
            // The area collider is off while the panel is open, which blocks repeat taps; ExitArea
            // turns it back on.
            areaButton.GetComponent<BoxCollider>().enabled = false;
            infoText = string.Empty;
            if (!isLocked)
            {
                // Stats are stored per area under a prefix plus the enum name, for example
                // "MaxDistance" followed by "HavenWoods". Each line begins with a newline, so the
                // text starts on a fresh line.
                string mapKey = levelForQuests.ToString();
                infoText += "\n" + SaveState.txt["longestDistance"] + " " +
                            P31Prefs.GetInt("MaxDistance" + mapKey) + "m";
                infoText += "\n" + SaveState.txt["mostEnemiesKilled"] + " " +
                            P31Prefs.GetInt("MostEnemiesKilled" + mapKey);
                infoText += "\n" + SaveState.txt["longestTimeAlive"] + " " +
                            WaveManager.SecondsToTime(P31Prefs.GetInt("LongestTime" + mapKey));
                infoText += "\n" + SaveState.txt["highScore"] + " " +
                            P31Prefs.GetInt("HighScore" + mapKey);
            }

            mapHudInfo.gameObject.SetActiveRecursively(true);
            mapHudInfo.currentMapLocation = this;
            mapHudInfo.infoText.Text = infoText;
            mapHudInfo.resurrectionCount.Text = "x" + SaveState.Statues;
            firstTapTime = Time.time;
            freeEntry = false;
            // Six base areas are always free. The three caravan areas are free only when their
            // caravan flag is set. Any other value leaves freeEntry false, so travel costs gold.
            switch (levelForQuests)
            {
                case QuestManager.Quest.QuestLevel.CrowsLanding:
                    freeEntry = true;
                    break;
                case QuestManager.Quest.QuestLevel.HavenWoods:
                    freeEntry = true;
                    break;
                case QuestManager.Quest.QuestLevel.KrakensReach:
                    freeEntry = true;
                    break;
                case QuestManager.Quest.QuestLevel.HellsBog:
                    freeEntry = true;
                    break;
                case QuestManager.Quest.QuestLevel.DragonsHold:
                    freeEntry = true;
                    break;
                case QuestManager.Quest.QuestLevel.KingTomb:
                    freeEntry = true;
                    break;
                case QuestManager.Quest.QuestLevel.BurningSands:
                    freeEntry = SaveState.CaravanBurningSands;
                    break;
                case QuestManager.Quest.QuestLevel.FrostWindPass:
                    freeEntry = SaveState.CaravanFrostWind;
                    break;
                case QuestManager.Quest.QuestLevel.TitanSpine:
                    freeEntry = SaveState.CaravanTitanSpine;
                    break;
            }

            if (freeEntry)
            {
                mapHudInfo.yesButton.spriteText.SetCharacterSize(42f);
                mapHudInfo.yesButton.Text = SaveState.txt["yes"];
                mapHudInfo.smear.enabled = false;
                // The "#" in the localized text is replaced by this marker's areaName.
                mapHudInfo.undertext.Text = SaveState.txt["travelToCaravan"].Replace("#", areaName);
            }
            else if (SaveState.Gold >= 1000)
            {
                // Travel costs 1000 gold. With 1200 gold the panel shows the travel text followed
                // by " 1200".
                mapHudInfo.yesButton.spriteText.SetCharacterSize(42f);
                mapHudInfo.yesButton.Text = SaveState.txt["yes"];
                mapHudInfo.smear.enabled = false;
                mapHudInfo.undertext.Text = SaveState.txt["travelToGold"].Replace("#", areaName) + " " +
                                            SaveState.Gold;
            }
            else
            {
                // When the player cannot pay, the smear overlay is shown and the yes button text
                // is left as it was.
                mapHudInfo.smear.enabled = true;
                mapHudInfo.undertext.Text = SaveState.txt["travelToNoGold"].Replace("#", areaName);
            }
        }
    }

    public void YesButton()
    {
        // Gold is checked again at press time, so a balance that dropped after Initialize is
        // caught here.
        if (!freeEntry && SaveState.Gold < 1000)
        {
            TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentNotEnoughGold);
        }
        else
        {
            if (!freeEntry)
            {
                // The charge happens only on paid entry and before the animation starts.
                SaveState.Gold -= 1000;
            }

            EnterArea();
            mapHudInfo.gameObject.SetActiveRecursively(false);
        }
    }

    public void NoButton()
    {
        // Points the first UI camera back at the table camera, undoing the swap made when an area
        // was accepted.
        UIManager.instance.uiCameras[0].camera = tableCamera.camera;
        tableCamera.GenericBackButton();
    }

    public void AreaButtonPressed()
    {
        // Taps are ignored unless the table camera is in free view.
        if (tableCamera.state != TableCamera.TableCameraState.FreeView)
        {
            return;
        }

        if (isLocked)
        {
            LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapLocked"], entryButton.transform.position);
        }
        else if (levelForQuests == QuestManager.Quest.QuestLevel.BurningSands && !SaveState.UnlockedBurningSands)
        {
            LockedMapPopup.lockedMapPopup.StartPopup(
                SaveState.txt["mapUndiscovered"].Replace("#", requiresCrowFromMap),
                entryButton.transform.position);
            TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
        }
        else if (levelForQuests == QuestManager.Quest.QuestLevel.FrostWindPass && !SaveState.UnlockedFrostWind)
        {
            LockedMapPopup.lockedMapPopup.StartPopup(
                SaveState.txt["mapUndiscovered"].Replace("#", requiresCrowFromMap),
                entryButton.transform.position);
            TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
        }
        else if (levelForQuests == QuestManager.Quest.QuestLevel.TitanSpine && !SaveState.UnlockedTitanSpine)
        {
            LockedMapPopup.lockedMapPopup.StartPopup(
                SaveState.txt["mapUndiscovered"].Replace("#", requiresCrowFromMap),
                entryButton.transform.position);
            TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
        }
        else
        {
            LockedMapPopup.lockedMapPopup.StartPopup(string.Empty, entryButton.transform.position);
            // The area button's GameObject name is used as a method name on TableCamera, so the
            // two must match.
            tableCamera.Invoke(areaButton.name, 0f);
            UIManager.instance.uiCameras[0].camera = UIManager.instance.uiCameras[1].camera;
        }
    }

    /// <summary>
    /// Reverses Initialize: hides the panel, clears its text and re-enables the area collider.
    /// </summary>
    public void ExitArea()
    {
        viewingMapInfo = false;
        entryButton.active = false;
        areaButton.GetComponent<BoxCollider>().enabled = true;
        mapHudInfo.infoText.Text = string.Empty;
        mapHudInfo.gameObject.SetActiveRecursively(false);
    }

    public void EnterArea()
    {
        if (tweening)
        {
            return;
        }

        // The table camera is disabled so it cannot move during the drop.
        tableCamera.enabled = false;
        // The dagger snaps to its start pose first, so every drop begins from the same place.
        dagger.position = daggerStartLocation.position;
        dagger.rotation = daggerStartLocation.rotation;
        var hashtable = new Hashtable();
        hashtable.Add("position", daggerDropLocation.position);
        hashtable.Add("easetype", iTween.EaseType.linear);
        hashtable.Add("time", 0.3f);
        // When the 0.3 s move ends, iTween calls DaggerDropped on this object. The 0.35 s rotation
        // is still finishing at that moment.
        hashtable.Add("oncompletetarget", gameObject);
        hashtable.Add("oncomplete", "DaggerDropped");
        iTween.MoveTo(dagger.gameObject, hashtable);
        // The same table is cleared and reused for the rotation tween.
        hashtable.Clear();
        hashtable.Add("rotation", daggerDropLocation.rotation);
        hashtable.Add("easetype", iTween.EaseType.linear);
        hashtable.Add("time", 0.35f);
        iTween.RotateTo(dagger.gameObject, hashtable);
        tweening = true;
        audio.Play();
    }

    public void DaggerDropped()
    {
        // With the candle light off, the night scene is loaded and night mode is set to match.
        LoadScreen.sceneToLoad = !tableCamera.candleLightOn ? nightSceneName : sceneName;
        QuestManager.nightMode = !tableCamera.candleLightOn;
        QuestManager.currentLevel = levelForQuests;
        FlurryBinding.endTimedEvent("World Map");
        var dictionary = new System.Collections.Generic.Dictionary<string, string>();
        // Analytics records the day scene name even when the night scene loads, with night mode
        // sent as a separate value.
        dictionary.Add("Level", sceneName);
        dictionary.Add("Is Night", QuestManager.nightMode.ToString());
        FlurryBinding.logEventWithParameters("Level Selection", dictionary, false);
        // mapId tells the table camera which map to enter once the level statics are set.
        tableCamera.EnterMap(mapId);
    }
}
