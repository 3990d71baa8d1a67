/*
 * Handles a tappable loot pickup in a level. The pickup can be plain treasure, a potion, an orb,
 * or a crow or creature that moves until tapped. Tapped() rejects repeat and paused taps, records
 * the tap time and position, and calls ProcessReward, which fills the floating message. LateUpdate
 * animates everything after the tap: the message sits over the tap point for one real second,
 * flies to the gold counter over the next, and the renderers fade out. Plain loot destroys itself,
 * while crows and creatures are parked after 20 game seconds and reused through ResetCrow or
 * ResetCreature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LootObject : MonoBehaviour {

    /// <summary>
    /// Shared by every instance and multiplied into each gold roll. Left at its default of 0, it
    /// rounds every gold reward to 0.
    /// </summary>
    public static float goldMultiplier;
	/// <summary>
	/// Cached by the first Awake and reused by all instances to project the tap point to the
	/// screen.
	/// </summary>
	public static Camera sceneCamera;
	public static WaveManager waveManager;
	
	public QuestManager.Quest.QuestLootObject objectType;
	
	public float fadeTime = 2.0f;
	public SpriteText message;
	
	public ParticleEmitter hintArrow;
	public ParticleEmitter lootSpark;
	
	public List<Renderer> extraRenderers;

	/// <summary>
	/// Real time of the tap. The message and fade use it, so they keep running when Time.timeScale
	/// is 0.
	/// </summary>
	private float timeClicked;
	/// <summary>
	/// Game time of the tap. The crow and creature timers use it, so they stall while time is
	/// scaled to 0.
	/// </summary>
	private float gameTimeClicked;
	private Vector3 positionWhenClicked;
	private bool playedGoldFlySound;
	
	/// <summary>
	/// Screen width scaled to a height of 768, computed once for all instances. The value -1 means
	/// it has not been computed yet.
	/// </summary>
	private static int pseudoHorizontalRes = -1;
	
	
	// Crow stuff
	
	private Crow crowScript;
	
	/// <summary>
	/// Set this only together with objectType Crow. crowScript is fetched only for that type, and
	/// LateUpdate reads it whenever isCrow is true.
	/// </summary>
	public bool isCrow;
	public bool isCreature;
	
	/// <summary>
	/// Chance per crow tap of unlocking the next map. Awake and ProcessReward zero it once that map
	/// is unlocked.
	/// </summary>
	public float crowMapChance = 0.3f;
	/// <summary>
	/// Chance per crow tap of a resurrection. Each grant halves it on this instance, so 0.4 becomes
	/// 0.2, then 0.1.
	/// </summary>
	public float crowResurrectChance = 0.4f;
	public float creatureResurrectChance = 0.4f;
	public Renderer crowArrow;
	
	public AudioSource crowAmbientSound;
	public ParticleEmitter deathFeathersOneShot;
	private bool spawnedFeathers = false;
	
	public float crowHorizSpeed;
	public float crowFallSpeed;
	
	public float creatureHorizSpeed;
	public float creatureFallSpeed;
	
	[System.NonSerialized]
	public bool tapped = false;

	// KING TOMB
	public int minumumGold;
	public int maximumGold;
	
	public int minimumOrb;
	public int maximumOrb;
	
	private Vector3 lastPosition = Vector3.zero;
	
	static Color opaque = new Color(.5f,.5f,.5f,1);
	static Color transparent = new Color(.5f,.5f,.5f,0);
	
	public AudioSource creatureAmbientSound;
	public AudioClip goldFlySound;
	
	private Creature creatureScript;
	
	void Awake() {
	    
		if (!sceneCamera) {
			sceneCamera = GameObject.Find("CameraRoot/ShakeMe/Camera").camera;
		}
		
		
		if (message) {
		    // Detaching stops the message from inheriting this object's movement or being
		    // destroyed with it, which is why cleanup destroys it separately.
		    message.transform.parent = null;
		}
		
		
		if (renderer) {
		    // Adding this object's own renderer makes the LateUpdate fade cover it along with the
		    // extras.
		    extraRenderers.Add(renderer);
		}
		
		if (!waveManager) {
		    waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		}
		
		// A crow can only unlock the map after the current level, so the chance is zeroed once
		// that map is already unlocked.
		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.CrowsLanding && SaveState.UnlockedBurningSands) {
		    crowMapChance = 0;
		}
		
		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.BurningSands && SaveState.UnlockedFrostWind) {
		    crowMapChance = 0;
		}
		
		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.FrostWindPass && SaveState.UnlockedTitanSpine) {
		    crowMapChance = 0;
		}
		
		if (objectType == QuestManager.Quest.QuestLootObject.Crow) {
		    crowScript = GetComponent<Crow>();
		}
		
		if (objectType == QuestManager.Quest.QuestLootObject.Creature) {
		    creatureScript = GetComponent<Creature>();
		}
		
		
		
		// At 1136x640 this gives 1136/640*768 = 1363. At 1024x768 it gives 1024.
		if (pseudoHorizontalRes == -1) {
		    pseudoHorizontalRes = Mathf.RoundToInt((float)Screen.width/(float)Screen.height*768);
		}
		
		
		
		
		
	}
	
	public void ReorientHintArrow() {
	
		if (hintArrow) {
			hintArrow.transform.localPosition = Vector3.zero;
			hintArrow.transform.Translate(Vector3.up);
		}
	}

	
	void Start() {
	
	}
	
	void LateUpdate() {
	
		// Live crows and creatures are updated every frame whether tapped or not.
		if (isCrow && !crowScript.isDead) {
		    UpdateCrow();
		}
		
		if (isCreature && !creatureScript.isDead) {
		    UpdateCreature();
		}
		
		
		// Untapped objects stop here, so everything below runs only after Tapped().
		if (!tapped) {
			return;
		}
		
		// cleanup
		if (Time.realtimeSinceStartup - timeClicked > 4 && !isCrow && !isCreature) {
			// Plain loot is destroyed 4 real seconds after the tap, together with its detached
			// message.
			if (message) {
				Destroy(message.gameObject);
			}
			Destroy(gameObject);
		} else if (Time.time - gameTimeClicked > 20 && isCrow && !crowScript.isDead) {
		
		    // A tapped crow is retired after 20 game seconds. It is marked dead, moved to a fixed
		    // position and given a random respawn delay from its own range.
		    crowScript.isDead = true;
		    crowScript.deathTime = Time.time;
		    transform.position = new Vector3(55423,1232,3423);
		    crowScript.spawnTime = Random.Range(crowScript.spawnTimeLow,crowScript.spawnTimeHigh);
		    crowArrow.enabled = false;
		    
		} else if (Time.time - gameTimeClicked > 20 && isCreature && !creatureScript.isDead) {
		
		    creatureScript.isDead = true;
		    creatureScript.deathTime = Time.time;
		    transform.position = new Vector3(55423,1232,3423);
		    creatureScript.spawnTime = Random.Range(creatureScript.spawnTimeLow,creatureScript.spawnTimeHigh);
		
		}
		
		
		
		
		
		// from the beginning of fadeout
		if (Time.realtimeSinceStartup - timeClicked < 1) {
			
			// Plays once per tap, and only while the message shows text, as it does after a gold
			// or orb reward.
			if (message && message.Text != string.Empty && !playedGoldFlySound) {
			    playedGoldFlySound = true;
			    SoundsAndEffects.s.audio.PlayOneShot(goldFlySound);
			}
			
			// Projects the tap point rather than the current position, so the message stays put
			// while a crow or creature keeps falling.
			Vector3 gizmoLocc = sceneCamera.WorldToScreenPoint(positionWhenClicked);
			
			
			
			
			
			
			
			            
            // Pixels become a centred space 768 high. At 1136x640 the point (868, 320) gives x =
            // 300*1363/1136 = 360 and y = (320-290)*768/640 = 36.
            gizmoLocc.x -= Screen.width * 0.5f;
			gizmoLocc.x *= (float)(pseudoHorizontalRes)/(float)(Screen.width);
                			    
            gizmoLocc.y -= Screen.height * 0.5f - 30;
			gizmoLocc.y *= (768f/Screen.height);
				
	    	gizmoLocc.z = -995;
			
			
			
			lastPosition = gizmoLocc;
			
			if (message) {
			    message.transform.position = gizmoLocc;
			    message.transform.rotation = Quaternion.identity;
			}
			
			
		} else {
			if (message) {
			    // The blend factor runs from 0 one real second after the tap to 1 at two seconds.
			    // Vector3.Lerp clamps it, so the message then rests on the gold counter.
			    message.transform.position = Vector3.Lerp(lastPosition, StatisticsManager.statisticsManager.goldText.transform.position, Time.realtimeSinceStartup - 1 - timeClicked);
			}
			// After two seconds the text is cleared. Crows and creatures keep their object for
			// reuse.
			if (Time.realtimeSinceStartup - 1 - timeClicked > 1) {
				if (message) {
					message.Text = string.Empty;
				}
				if (!isCrow && !isCreature) {
				    Destroy(gameObject);
				}
			}
		}
		
		
		
		// The fade runs only when this object has its own renderer, though it then covers every
		// entry in extraRenderers.
		if (renderer) {
			if (Time.realtimeSinceStartup - timeClicked > fadeTime) {
				foreach (Renderer extra in extraRenderers) {
					extra.enabled = false;
				}
				return;
			}
		
			foreach (Renderer extra in extraRenderers) {
				// Alpha falls linearly from 1 to 0, so with fadeTime 2 it is 0.75 half a second
				// after the tap.
				extra.material.color = Color.Lerp(opaque, transparent, (Time.realtimeSinceStartup - timeClicked)/fadeTime);
			}
		}
	}
	
	/// <summary>
	/// After a tap, the crow slides for 0.2 game seconds, bursts feathers once past 0.1 seconds and
	/// blends to the falling clip. Before a tap it flies along x and keeps its ambient loop in step
	/// with the pause menu.
	/// </summary>
	public void UpdateCrow() {
		
		if (tapped) {
		    if (Time.time - gameTimeClicked < 0.2f) {
        		transform.Translate(-crowHorizSpeed * Time.deltaTime, 0, 0);
		    }
		    
		    if (Time.time - gameTimeClicked > 0.1f && !spawnedFeathers) {
		        spawnedFeathers = true;
		        deathFeathersOneShot.Emit();
		    }
		    animation.CrossFade("crowFallingReallyFast", 0.4f);
		    
		} else {
		
		    if (crowScript.isFlying) {
		        transform.Translate((crowScript.flyingForward ? -1 : 1) * crowHorizSpeed * Time.deltaTime, 0, 0);
	        }
	        // Checked every frame, so the loop stops while the pause menu is open and restarts
	        // when it closes.
	        if (PauseMenu.paused && crowAmbientSound.isPlaying) {
	            crowAmbientSound.Stop();
	        }
	        if (!PauseMenu.paused && !crowAmbientSound.isPlaying) {
	            crowAmbientSound.Play();
	        }
	    }
	}
	
	/// <summary>
	/// Makes the same crow tappable again and restarts its ambient loop. It does not touch isDead
	/// or the position.
	/// </summary>
	public void ResetCrow() {
	    tapped = false;
	    spawnedFeathers = false;
        crowAmbientSound.Play();
    }
	
	public void UpdateCreature() {
	
		if (tapped) {
		    if (Time.time - gameTimeClicked < 0.2f) {
        		transform.Translate(-creatureHorizSpeed * Time.deltaTime, 0, 0);
		    }
		    
		    if (Time.time - gameTimeClicked > 0.1f && !spawnedFeathers) {
		        spawnedFeathers = true;
		        deathFeathersOneShot.Emit();
		    }
		    animation.CrossFade("death", 0.1f);
		    
		} else {	
	        if (creatureScript.isMoving) {
		        transform.Translate((creatureScript.movingForward ? -1 : 1) * creatureHorizSpeed * Time.deltaTime, 0, 0);
	        }
	        if (PauseMenu.paused && creatureAmbientSound.isPlaying) {
	            creatureAmbientSound.Stop();
	        }
	        if (!PauseMenu.paused && !creatureAmbientSound.isPlaying) {
	            creatureAmbientSound.Play();
	        }
	    }
    }
	
	public void ResetCreature() {
	    tapped = false;
	    spawnedFeathers = false;
        creatureAmbientSound.Play();
    }
	
	public void Tapped() {
		// Rejects a second tap and any tap while paused or with time stopped, so a reward is
		// granted at most once until a reset.
		if (tapped || PauseMenu.paused || Time.timeScale == 0) {
			return;
		}
		
		if (hintArrow) {
			hintArrow.emit = false;
		}
		
		if (lootSpark) {
			lootSpark.emit = false;
		}
		
		tapped = true;
		timeClicked = Time.realtimeSinceStartup;
		gameTimeClicked = Time.time;
		positionWhenClicked = transform.position;
		playedGoldFlySound = false;
		
		ProcessReward();
		
		// kill gold popup sound
		if (GetComponent<UIButton3D>()) {
		    GetComponent<UIButton3D>().soundOnClick = null;
		}
		
		
		StatisticsManager.LootedObject(objectType);
		
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add("Object Type", objectType.ToString());
		
		FlurryBinding.logEventWithParameters("Tapped Object", parms, false);
		
		if (isCrow) {
		
		    // Pushes the arrow 10 world units back and shows it. It then eases linearly back to
		    // its original local position in 0.15 seconds.
		    Vector3 originalArrowPosition = crowArrow.transform.localPosition;
		    
		    crowArrow.transform.Translate(Vector3.back * 10, Space.World);
		    crowArrow.enabled = true;
		    
		    Hashtable ht = new Hashtable();
		    ht.Add("position", originalArrowPosition);
		    ht.Add("easetype", iTween.EaseType.linear);
            ht.Add("islocal", true);
            ht.Add("time", 0.15f);
            
            iTween.MoveTo(crowArrow.gameObject, ht);
		
		    crowAmbientSound.Stop();
		    audio.Play();
		    
		    // a crow murderered
		    SaveState.TotalCrowsMurdered++;
		    // Only the first five crows are reported, at 20 per crow, so 1 crow gives 20 and 5
		    // give 100.
		    if (SaveState.TotalCrowsMurdered <= 5) {
		        InfGameCenter.i.AMurdererOfCrows(SaveState.TotalCrowsMurdered * 20);
		    }
		    
		}
		if (isCreature) {
		    Hashtable ht = new Hashtable();
            
		    creatureAmbientSound.Stop();
		    audio.Play();
		}
		
		
	}
	
	/// <summary>
	/// Grants at most one reward per tap. A crow rolls for a map, then for a resurrection, and
	/// either one returns without gold. Potions return early, orbs give gems and everything else
	/// gives gold.
	/// </summary>
	void ProcessReward() {
	
		if (isCrow) {
		
            // ***** RESULTS OF SCOOPING A CROW
		
            // 1. Chance to find new map
		    if (Random.Range(0.0f, 1.0f) < crowMapChance) {
		                    
	            // Only these three levels have a map to unlock. On other levels a successful roll
	            // falls through to the resurrection roll.
	            if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.CrowsLanding) {
		            SaveState.UnlockedBurningSands = true;
		            
		            QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundBurningSands"].ToUpper());
	            		
	                crowMapChance = 0;
		            return;
		            
	    		} else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.BurningSands) {
		            SaveState.UnlockedFrostWind = true;
		            
		            QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundFrostWind"].ToUpper());
		            
	                crowMapChance = 0;
		            return;
		            
	    		} else if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.FrostWindPass) {
		            SaveState.UnlockedTitanSpine = true;
		            
		            QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundTitanSpine"].ToUpper());
		            
	                crowMapChance = 0;
		            return;
		            
	    		}
		    }
		    
		    // 2. chance to find Resurrect crucifix that lasts for ENTIRE GAME
            if (ScoreScreen.resurrectStatueActive == false && Random.Range(0.0f, 1.0f) < crowResurrectChance) {
            
	            // These flags are read by MainSceneCamera.LoadDeathscreen to resurrect instead of
	            // loading the death scene.
	            ScoreScreen.gotResurrectStatueFromCrow = true;
            
	            waveManager.lifeMeterAnkh.enabled = true;
	            waveManager.lifeMeterAnkh.SendMessage("ResetZoom");
	            
	            ScoreScreen.resurrectStatueActive = true;
	            foreach (Renderer heart in waveManager.lifeMeters) {
	                heart.enabled = false;
	            }
		    
	            crowResurrectChance /= 2.0f;
		        
		        QuestPopup.questPopup.popups.Enqueue(SaveState.txt["resurrection"].ToUpper());
		        
	            return;
		            
		    }
		    
		} else {
		
		    if (objectType == QuestManager.Quest.QuestLootObject.LifePotion) {
		    
		        waveManager.AddLife(1);
		        
		        QuestPopup.questPopup.popups.Enqueue("LIFE RECOVERED!");
		        
		        return;
		        
	        } else if (objectType == QuestManager.Quest.QuestLootObject.RagePotion) {
	            waveManager.playmakerEffect.SendEvent("LifeFlash");
		        StatisticsManager.statisticsManager.AddRage(5555555f);
	            return;
	        }
		
		}
		
	    // Reached by orbs, by crows that got neither a map nor a resurrection, and by every other
	    // non-potion object.
	    if (objectType == QuestManager.Quest.QuestLootObject.Orb) {
	        waveManager.playmakerEffect.SendEvent("LifeFlash");
	        // The int form of Random.Range excludes its upper bound, so the +1 makes both bounds
	        // reachable: bounds 1 and 3 yield 1, 2 or 3.
	        int gems = Random.Range(minimumOrb, maximumOrb + 1);
	        SaveState.Gems += gems;
	        message.Text = gems.ToString();
	        return;
	    }
	    else {
		    if (!isCrow) {
		        InfGameCenter.i.AShiny();
		    }
		    // With bounds 10 and 20, goldMultiplier 1.2 and a roll of 15, the reward is 18.
		    int gold = Mathf.RoundToInt(Random.Range(minumumGold, maximumGold + 1) * goldMultiplier);
		    
        
    		message.Text = gold.ToString();
    		
	    	SaveState.Gold += gold;
    		StatisticsManager.goldLooted += gold;
    		
	    	SaveState.TotalCoinsLooted += gold;
	    	// Called on every gold tap once the lifetime total is at least 5000, not only when it
	    	// first crosses.
	    	if (SaveState.TotalCoinsLooted >= 5000) {
	    	    InfGameCenter.i.AKingsTreasure();
	    	}
	    }
	}
}
