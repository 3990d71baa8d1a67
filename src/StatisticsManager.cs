/*
 * Tracks one battle's score, blood rage and quest progress, keeping most counters in static fields
 * that any script can read or bump. Awake resets those statics and builds five score popups. Start
 * turns the equipped items' durability into the rage multiplier, the swipes needed for rage, the
 * loot gold multiplier and the wave head start. AddScore queues a multiplied score, and a later
 * Scored call shows it or a ScoreFailed call drops it from the wave tally. AddRage fills a meter
 * that starts rage once full, and DrainRage winds rage down.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatisticsManager : MonoBehaviour
{
	public static StatisticsManager statisticsManager;
	/// <summary>
	/// Must be assigned before Start runs, because ShieldBonus and the distance-based quest checks
	/// dereference it.
	/// </summary>
	public static WaveManager waveManager;
	public ScoreData scoreData;
	
	public static float aliveForSeconds;
	/// <summary>
	/// Reset in Awake and compared against quest targets every frame by CheckQuestCompletion.
	/// </summary>
	public static int score, enemiesDefeated, enemiesDefeatedNoRage, enemiesDefeatedNoDamage, wavesCompleted, wavesCompletedNoHit, timesResurrected;
	public static bool heroDead;
	public static  int goldLooted;
	/// <summary>
	/// Stays at 1 outside rage and equals scoreData.rageMultiplier during rage; AddScore applies
	/// it.
	/// </summary>
	public static float multiplier = 1;

	public ParticleSystem scoreEffect;
	public SpriteText scoreText, rageText, goldText;
	public ScorePopup scorePopupPrefab;
	private ScorePopup[] scorePopups;
	public Transform scorePopupLocation;
	public static bool rageActive = false;
	public float rageDuration = 10;
	/// <summary>
	/// Runs from 0 to 1. It is set to 1 when rage starts and lowered by DrainRage, and while rage
	/// is active it drives the effect opacity, the weapon glow and the meter size.
	/// </summary>
	private float rageOpacity;
	/// <summary>
	/// Fill level from 0 to 1 before rage; reaching exactly 1 in AddRage starts rage.
	/// </summary>
	private float rageMeter;
	public Sprite rageMeterGraphic;
	private Renderer rageMeterBorder;
	public Color flashColorMiss = Color.red;
	public Color flashColorPerfect = Color.yellow;
	private Color currentFlashColor;
	/// <summary>
	/// Set to 1 by each AddRage and decayed by Update, so the border flash fades within one second.
	/// </summary>
	private float flashLerp;
	private SquibSet rageEffect;
	public AudioSource rageSoundLoop;

	/// <summary>
	/// FIFO of multiplied scores that are waiting to be shown. Each AddScore should be matched, in
	/// order, by one Scored or one ScoreFailed.
	/// </summary>
	private Queue<int> scoreQueue = new Queue<int>();


	[System.Serializable]
	public class ScoreData
	{
		/// <summary>
		/// The serialized defaults are overwritten in Start: WeaponBonus replaces rageMultiplier
		/// and ArmorBonus subtracts from swipesToFillRage.
		/// </summary>
		public float rageMultiplier = 2;
		public int normalSwipeBaseScore = 25, perfectSwipeBaseScore = 50;
		public int swipesToFillRage = 5;
	}

	public WaveStats waveStats;
	public SpriteText waveStatsLeft, waveStatsRight;
	public Renderer waveStatsBg1, waveStatsBg2;
	public GameObject victoryText;
	public AudioClip victorySound, nextLineSound;

	void Awake()
	{
		waveStats = new WaveStats();
		scoreQueue.Clear();

		ScorePopup.statisticsManager = this;
		StatisticsManager.statisticsManager = this;

		StatisticsManager.heroDead = false;
		StatisticsManager.aliveForSeconds = 0;
		StatisticsManager.score = 0;
		StatisticsManager.enemiesDefeated = 0;
		StatisticsManager.enemiesDefeatedNoRage = 0;
		StatisticsManager.enemiesDefeatedNoDamage = 0;
		StatisticsManager.wavesCompleted = 0;
		StatisticsManager.wavesCompletedNoHit = 0;
		StatisticsManager.timesResurrected = 0;
		StatisticsManager.goldLooted = 0;
		StatisticsManager.multiplier = 1;

		scoreText.Text = "0";
		victoryText.SetActiveRecursively(false);
		
		// A fixed pool of five popups. If all five are in play, ApplyScore still adds the score
		// but shows no popup.
		scorePopups = new ScorePopup[5];
		for(int i = 0; i < 5; ++i) {
			scorePopups[i] = Instantiate(scorePopupPrefab, Vector3.zero, Quaternion.identity) as ScorePopup;
			scorePopups[i].transform.parent = scorePopupPrefab.transform.parent;
		}
	}

	void Start()
	{
		rageOpacity = 0;
		rageActive = false;
		// The flashing border is the renderer on the meter graphic's parent.
		rageMeterBorder = rageMeterGraphic.transform.parent.renderer;
		rageEffect = GetComponent<WaveManager>().rageEffect;
		SetRageMeterGraphic();

		// ArmorBonus subtracts from the current swipesToFillRage rather than setting it, so each
		// run of Start lowers it once more.
		WeaponBonus();
		HelmBonus();
		ArmorBonus();
		ShieldBonus();

		SaveState.NewSpendItems();
	}

	void ShieldBonus()
	{
		// Durability is divided by 100 to give a fraction, then tiered. Above 0.5 gives the full
		// floored bonus, (0, 0.5] gives half, floored, and 0 or less gives none. Example:
		// statBonus 5 at durability 40 is 0.4, so the bonus is floor(2.5) = 2.
		float dura = SaveState.shields[SaveState.EquippedShield].ItemDurability;
		int bonus = 0;
		dura /= 100;
		if( dura > 0.5f ) bonus = Mathf.FloorToInt( SaveState.shields[SaveState.EquippedShield].statBonus );
		else if( dura <= 0.5f && dura > 0 ) bonus = Mathf.FloorToInt( SaveState.shields[SaveState.EquippedShield].statBonus * 0.5f );
		else bonus = 0;
		waveManager.headStart = bonus;
	}

	//increases rage multiplier
	void WeaponBonus()
	{
		float dura = SaveState.weapons[SaveState.EquippedWeapon].ItemDurability;
		dura /= 100;
		// Same tiers as ShieldBonus, but the result is not floored and a worn-out weapon falls
		// back to 2. Example: statBonus 3 at durability 30 gives 1.5.
		if( dura > 0.5f ) scoreData.rageMultiplier = SaveState.weapons[SaveState.EquippedWeapon].statBonus;
		else if( dura <= 0.5f && dura > 0 ) scoreData.rageMultiplier = SaveState.weapons[SaveState.EquippedWeapon].statBonus * 0.5f;
		else scoreData.rageMultiplier = 2;
	}

	//decreases swipes to make rage
	void ArmorBonus()
	{
		float dura = SaveState.armors[SaveState.EquippedArmor].ItemDurability;
		dura /= 100;
		int bonus = 0;
		if( dura > 0.5f ) bonus = Mathf.FloorToInt( SaveState.armors[SaveState.EquippedArmor].statBonus );
		else if( dura <= 0.5f && dura > 0 ) bonus = Mathf.FloorToInt( SaveState.armors[SaveState.EquippedArmor].statBonus * 0.5f );
		else bonus = 0;
		// Example: statBonus 2 at durability 80 lowers 5 swipes to 3. A result of 0 or below is
		// treated as 1 by AddRage's divisor clamp.
		scoreData.swipesToFillRage -= bonus;
	}

	//increases lootgold
	void HelmBonus()
	{
		float dura = SaveState.helms[SaveState.EquippedHelm].ItemDurability;
		dura /= 100;
		float multi = 1.5f;
		// Same tiers; a broken helm falls back to 1.5, and the result becomes
		// LootObject.goldMultiplier.
		if( dura > 0.5f ) multi = SaveState.helms[SaveState.EquippedHelm].statBonus;
		else if( dura <= 0.5f && dura > 0 ) multi = SaveState.helms[SaveState.EquippedHelm].statBonus / 2;
		else multi = 1.5f;
		LootObject.goldMultiplier = multi;
	}

	void Update()
	{
		// While paused, popups freeze, quests aren't checked and the meter stops animating.
		if(PauseMenu.paused) { return; }

		foreach(ScorePopup sp in scorePopups) {
			if(sp.inPlay) { sp.Tick(); }
		}

		CheckQuestCompletion();

		if(rageActive) {
			// During rage the meter is resized from rageOpacity only every 90th frame.
			if(Time.frameCount % 90 == 0) { SetRageMeterGraphic(); }
		}

		if(!rageActive) {
			// Decays by real frame time, and the border only goes back to gray when it isn't gray
			// already.
			flashLerp = Mathf.Clamp(flashLerp - Time.deltaTime, 0, 1);
			if(flashLerp != 0) {
				rageMeterBorder.material.color = Color.Lerp(Color.gray, currentFlashColor, flashLerp);
			} else if(rageMeterBorder.material.color != Color.gray) {
				rageMeterBorder.material.color = Color.gray;
			}
		} else {
			// Pulses the meter between gray and white once per second of real time.
			rageMeterGraphic.renderer.material.color = Color.Lerp(Color.gray, Color.white, Mathf.PingPong(Time.realtimeSinceStartup, 1.0f));
		}
	}

	public void DrainRage()
	{
		// Lowers opacity by deltaTime / rageDuration on each call, so calling it once a frame
		// empties a full rage in rageDuration seconds (10 by default). Update does not call it.
		rageOpacity -= (1 / rageDuration * Time.deltaTime);
		rageOpacity = Mathf.Clamp(rageOpacity, 0, 1);
		rageEffect.SetOpacity(rageOpacity);
		Hero.hero.equippedWeapon.SetGlowOpacity(rageOpacity);

		// The rageActive check makes the teardown run once, on the call that reaches zero.
		if(rageOpacity == 0 && rageActive) {
			multiplier = 1;
			rageActive = false;
			rageMeter = 0;
			scoreText.SetColor(Color.white);
			scoreEffect.enableEmission = false;
			Hero.hero.equippedWeapon.RageGlow(false);
			rageSoundLoop.Stop();
		}
	}

	public void AddScore(int s)
	{
		// The multiplier is fixed at queue time, so a score queued during rage keeps its bonus
		// even if rage ends before Scored. Example: 50 at multiplier 2 queues 100. The wave tally
		// counts it at once, and ScoreFailed takes it back.
		scoreQueue.Enqueue(Mathf.RoundToInt(s * multiplier));
		waveStats.score += Mathf.RoundToInt(s * multiplier);
	}

	public void AddRage(float r)
	{
		// The meter can't gain or lose from swipes while rage is active.
		if(rageActive) { return; }

		// The divisor is clamped to at least 1, so a swipes value of 0 or less doesn't divide by
		// zero. Example: with 5 swipes, r = 1 adds 0.2, so five such swipes fill the meter. A
		// negative r drains the meter and flashes the miss color.
		r /= Mathf.Clamp(scoreData.swipesToFillRage, 1, scoreData.swipesToFillRage);

		if(r < 0) { currentFlashColor = flashColorMiss; } else { currentFlashColor = flashColorPerfect; }
		flashLerp = 1;
		
		rageMeter += r;
		rageMeter = Mathf.Clamp(rageMeter, 0, 1);
		SetRageMeterGraphic();
		// The clamp lets overshoot land exactly on 1, which starts rage.
		if(rageMeter == 1) {
			multiplier = scoreData.rageMultiplier;
			rageOpacity = 1;
			QuestPopup.questPopup.popups.Enqueue(SaveState.txt["bloodlust"].ToUpper() + "!");
			scoreText.SetColor(Color.red);
			scoreEffect.enableEmission = true;
			rageActive = true;
			rageSoundLoop.Play();
			Hero.hero.equippedWeapon.RageGlow(true);
			QuestManager.EnteredBloodRage();

			waveManager.ragePickup.EmitAll(true);
			Hero.hero.audio.PlayOneShot(waveManager.ragePickupSound);

			InfGameCenter.i.AlwaysRemember();
			// Clearing the meter here is harmless because SetRageMeterGraphic reads rageOpacity
			// while rage is active.
			rageMeter = 0;
		}
	}

	/// <summary>
	/// Stops rage immediately without the gradual drain, and redraws the meter from its cleared
	/// fill.
	/// </summary>
	public void EndRage()
	{
		rageActive = false;
		multiplier = 1;
		rageOpacity = 0;
		rageMeter = 0;
		SetRageMeterGraphic();
		scoreText.SetColor(Color.white);
		scoreEffect.enableEmission = false;
		Hero.hero.equippedWeapon.RageGlow(false);
		rageSoundLoop.Stop();
	}

	private void SetRageMeterGraphic()
	{
		if(rageActive) {
			// Sizes the meter from the active value: 16 to 48 and 32 to 96 linearly. Example: 0.5
			// gives 32 and 64.
			rageMeterGraphic.Setup(64, Mathf.RoundToInt(Mathf.Lerp(16, 48, rageOpacity)), new Vector2(0, 127), new Vector2(128, Mathf.RoundToInt(Mathf.Lerp(32, 96, rageOpacity))));
		} else {
			rageMeterGraphic.Setup(64, Mathf.RoundToInt(Mathf.Lerp(16, 48, rageMeter)), new Vector2(0, 127), new Vector2(128, Mathf.RoundToInt(Mathf.Lerp(32, 96, rageMeter))));
		}
	}
	
	private void ApplyScore(int val)
	{
		score += val;
		scoreText.Text = score.ToString();
		// Only large scores under a multiplier of at least 2.5 add to the meter, using the
		// unmultiplied value val / multiplier. Example: 125 at 2.5 gives 50, which adds 0.34. The
		// equality branches only fire when the division lands exactly on 20 or 5.
		if(val > 5 && multiplier >= 2.5f) {
			if(val / multiplier >= 30) {
				rageMeter += 0.34f;
			} else if(val / multiplier == 20) {
				rageMeter += 0.2f;
			} else if(val / multiplier == 5) {
				rageMeter += 0.1f;
			}

			rageMeter = Mathf.Clamp(rageMeter, 0, 1);
			SetRageMeterGraphic();
		}
		
		int inPlayCount = 0;
		foreach(ScorePopup sp in scorePopups) {
			if(sp.inPlay) { inPlayCount++; }
		}

		// Uses the first idle popup and shows at most one popup per score.
		for(int i = 0; i < 5; i++) {
			if(!scorePopups[i].inPlay) {
				Vector3 sPos = scorePopupLocation.position;
				scorePopups[i].Init(val.ToString(), sPos);
				break;
			}
		}
	}

	/// <summary>
	/// Does nothing when no score is pending.
	/// </summary>
	public void Scored()
	{
		if(scoreQueue.Count > 0) {
			ApplyScore(scoreQueue.Dequeue());
		}
	}

	public void ScoreFailed()
	{
		if(scoreQueue.Count > 0) {
			// Only the wave tally is reduced, because the running score never received this value.
			waveStats.score -= scoreQueue.Dequeue();
		}
	}

	private void CheckQuestCompletion()
	{
		// Each block below filters one quest type to level Any or the current level. A matching
		// quest is marked completed once, which makes later frames skip it, so its popup is queued
		// only once.
		if(!Hero.hero) { return; }

		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.SurviveForNumSeconds) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }

			if(StatisticsManager.aliveForSeconds >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.DefeatNumInvaders) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(StatisticsManager.enemiesDefeated >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.DefeatNumInvadersNoBloodRage) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(StatisticsManager.enemiesDefeatedNoRage >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.LootNumObjects) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			// Loot counts are persisted in SaveState.questSaveStrings under the object name plus
			// the quest level, and LootedObject increments them.
			if(q.lootObject == QuestManager.Quest.QuestLootObject.Amphora && SaveState.questSaveStrings["AmphoraPickedUp" + q.level.ToString()] >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			} else if(q.lootObject == QuestManager.Quest.QuestLootObject.Chest && SaveState.questSaveStrings["ChestPickedUp" + q.level.ToString()] >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			} else if(q.lootObject == QuestManager.Quest.QuestLootObject.Crow && SaveState.questSaveStrings["CrowPickedUp" + q.level.ToString()] >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			} else if(q.lootObject == QuestManager.Quest.QuestLootObject.Purse && SaveState.questSaveStrings["PursePickedUp" + q.level.ToString()] >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.BloodRageTotal) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(SaveState.questSaveStrings["TimesEnteredBloodRage" + q.level.ToString()] >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.WalkNumMetersTotal) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(SaveState.questSaveStrings["MetersWalked" + q.level.ToString()] >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.SurviveArrowHail) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(SaveState.questSaveStrings["ArrowHailsSurvived" + q.level.ToString()] >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.DieBetweenSeconds) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }

			// Uses the floored distance travelled, inclusive at both ends, once the hero is dead.
			// Example: 57.9 floors to 57, which completes a 50 to 60 quest.
			if(StatisticsManager.heroDead && Mathf.FloorToInt(waveManager.heroController.DistanceTravelled) >= q.integerValue && Mathf.FloorToInt(waveManager.heroController.DistanceTravelled) <= q.integerValue2) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.ResurrectNumTimesSingleBattle) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(StatisticsManager.timesResurrected >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.ReachNumMeters) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			if(Mathf.FloorToInt(waveManager.heroController.DistanceTravelled) >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.CompleteNumWaves) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(StatisticsManager.wavesCompleted >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.CompleteNumWavesNoHit) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			
			if(StatisticsManager.wavesCompletedNoHit >= q.integerValue) {
				q.completed = true;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["completedQuest"].ToUpper() + "\n" + q.questName);
			}
		}
	}

	/// <summary>
	/// Increments the stored counter once for each active, unfinished quest that matches the object
	/// and level. A quest with level Any counts under its own Any key.
	/// </summary>
	public static void LootedObject(QuestManager.Quest.QuestLootObject qlo)
	{
		foreach(QuestManager.Quest q in QuestManager.activeQuests) {
			if(q == null || q.completed || q.type != QuestManager.Quest.QuestType.LootNumObjects) { continue; }
			if(q.level != QuestManager.Quest.QuestLevel.Any && q.level != QuestManager.currentLevel) { continue; }
			if(q.lootObject != qlo) { continue; }

			if(qlo == QuestManager.Quest.QuestLootObject.Amphora) {
				SaveState.questSaveStrings["AmphoraPickedUp" + q.level.ToString()] += 1;
			} else if(qlo == QuestManager.Quest.QuestLootObject.Chest) {
				SaveState.questSaveStrings["ChestPickedUp" + q.level.ToString()] += 1;
			} else if(qlo == QuestManager.Quest.QuestLootObject.Crow) {
				SaveState.questSaveStrings["CrowPickedUp" + q.level.ToString()] += 1;
			} else if(qlo == QuestManager.Quest.QuestLootObject.Purse) {
				SaveState.questSaveStrings["PursePickedUp" + q.level.ToString()] += 1;
			} else if(qlo == QuestManager.Quest.QuestLootObject.LifePotion) {
				SaveState.questSaveStrings["LifePotionPickedUp" + q.level.ToString()] += 1;
			} else if(qlo == QuestManager.Quest.QuestLootObject.RagePotion) {
				SaveState.questSaveStrings["RagePotionPickedUp" + q.level.ToString()] += 1;
			}
			continue;
		}
	}



	/// <summary>
	/// Per-wave tallies plus two text columns for the wave summary; the left column holds labels
	/// and the right column holds values.
	/// </summary>
	public class WaveStats
	{
		public int perfectSwipes;
		public int decentSwipes;
		public int earlySwipes;
		public int missedSwipes;
		public int incorrectSwipes;
		public int score;
		public int enemiesKilled;
		public int arrowHailsSurivived;
		public string leftString;
		public string rightString = string.Empty;
		public void Reset()
		{
			perfectSwipes = 0;
			decentSwipes = 0;
			earlySwipes = 0;
			missedSwipes = 0;
			incorrectSwipes = 0;
			score = 0;
			enemiesKilled = 0;
			arrowHailsSurivived = 0;
		}
		public int LeftString(int enemyBonus, int arrowBonus){
			// Pays the reward into SaveState.Gold on every call. Example: 12 kills at 5 plus 1
			// hail at 20 adds 80.
			int reward = enemiesKilled * enemyBonus + arrowHailsSurivived * arrowBonus;
			SaveState.Gold += reward;
			leftString = "\n" +
				SaveState.txt["invadersKilled"] + "\n" +
				SaveState.txt["reward"] + ":\n";
			
			if(arrowHailsSurivived > 0)
			{
				leftString += SaveState.txt["arrowHail"] + "\n" +
				SaveState.txt["reward"] + ":\n";
			}

			leftString += "        ";
			leftString += reward.ToString() + " " + SaveState.txt["goldEarned"];

			// Returns the number of lines in the left text: 4 without arrow hails and 6 with them,
			// counting the leading blank line.
			return leftString.Split('\n').Length;
		}

		public void RightString(int enemyBonus, int arrowBonus) {
			// Builds values that line up with LeftString's labels: a blank line, then the count,
			// then the count times the bonus.
			rightString = "\n" +
				enemiesKilled.ToString() + "\n" +
					enemiesKilled.ToString() + "x" + enemyBonus.ToString() + " Gold\n";
			
			if(arrowHailsSurivived > 0)
			{
				rightString += arrowHailsSurivived.ToString() + "\n" +
				arrowHailsSurivived.ToString() + "x" + arrowBonus.ToString() + " Gold";
			}
			
		}

		/// <summary>
		/// Returns up to lines lines, each ending in a newline. leftString is null until LeftString
		/// has run.
		/// </summary>
		public string GetLines(bool isLeftString, int lines)
		{
			string[] splitString = (isLeftString ? leftString : rightString).Split('\n');
			string returnString = string.Empty;
			for(int i = 0; i < Mathf.Min(lines, splitString.Length); i++) {
				returnString += splitString[i] + "\n";
			}
			return returnString;
		}
	}
}
