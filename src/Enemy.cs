/*
 * Drives one pooled enemy through its life. EnemyManager calls Init once, then one of the spawn
 * methods, then Tick each frame while the enemy is active. A foreground enemy runs along its local
 * x; once StartAction is called it plays the actions of its move from the manager's moveList in
 * order, fires timed squibs, effects and a blood splatter, then dies and is parked ten seconds
 * later. Background enemies carry a shield turned to the glyph direction queued by the matching
 * foreground spawn, and slide past the hero until they fall behind. The static manager and
 * aspectRatio fields are shared by every enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
	public Transform blobShadow;
	/// <summary>
	/// Assigned in EnemyManager.Start; every enemy reads its move data, the hero transform and the
	/// run speed through it.
	/// </summary>
	public static EnemyManager manager;
	public ScrollingManager scrollingManager;
	public Animation enemyAnimation;
	public Transform enemyRoot;
	public float defaultWalkSpeed;
	public bool isActive;
	public bool isDead;
	public bool isDoingMove;
	/// <summary>
	/// Time.time at death; Tick retires the enemy ten seconds after this.
	/// </summary>
	float deathTime;
	/// <summary>
	/// Index into manager.moveList; currentAction below indexes that move's actions array.
	/// </summary>
	int currentMove;
	int currentAction;
	float actionStartTime;
	/// <summary>
	/// Time.time when the move began; zero means no move is timed. Squib, effect and popup timings
	/// are all measured from it.
	/// </summary>
	public float moveStartTime;
	public int enemyId;
	public bool backgroundEnemy;
	public Enemy attackingEnemy;
	bool isComboEnemy;
	[System.NonSerialized] public bool comboEnemyActivated;
	static public AspectRatio aspectRatio;
	bool snapToHeroRoot;
	/// <summary>
	/// Gap kept between a combo enemy and its target when it stops to attack.
	/// </summary>
	float comboDistance;
	bool spawnedKillPopup;
	public Transform[] effectPoints;
	public GameObject[] armors, helmets;
	public Renderer sword, axe, spikedMace, shield, shieldEffect;
	public SquibSet[] squibs;
	[System.NonSerialized] public float tempDistance;
	bool foreground;
	
	public enum AspectRatio
	{
		Undetermined,
		Aspect43,
		Aspect32,
		Aspect169
	}
	
	/// <summary>
	/// Background enemies spawned in combo mode are queued here and moved 500 units away;
	/// InitializeComboBackgroundEnemy later places one near the hero. ClearAllBackgroundEnemies
	/// empties it.
	/// </summary>
	public static Queue<Enemy> comboEnemyQueue = new Queue<Enemy>();
	

	/// <summary>
	/// Runs once per pooled instance. One armor and one helmet are kept at random and the rest
	/// destroyed, so the look stays fixed for the instance's lifetime; Range(0, Length) excludes
	/// Length, so the kept index is always valid.
	/// </summary>
	public void Init()
	{
		shieldEffect.enabled = false;
		foreach (AnimationState anim in enemyAnimation)
			anim.speed = 1.25f;
		// Parks the enemy at a random far-negative Z; the same parking is used whenever an enemy
		// retires.
		transform.position = new Vector3(Random.Range(0f, 1000f), 0, Random.Range(-5555f, -6666f));
		int chosenArmor = Random.Range(0, armors.Length);
		for (int i = 0; i < armors.Length; i++)
		{
			if (i != chosenArmor)
				Destroy(armors[i]);
		}
		chosenArmor = Random.Range(0, helmets.Length);
		for (int i = 0; i < helmets.Length; i++)
		{
			if (i != chosenArmor)
				Destroy(helmets[i]);
		}

		// Classified once for all enemies from the screen size: 4:3 (1.33) falls under 1.35, 3:2
		// (1.5) under 1.75, and 16:9 (1.78) lands in the last case. The result picks the
		// background enemy offsets.
		if (aspectRatio == AspectRatio.Undetermined)
		{
			float aspect = (float)Screen.width / (float)Screen.height;
			if (aspect < 1.35f)
				aspectRatio = AspectRatio.Aspect43;
			else if (aspect < 1.75f)
				aspectRatio = AspectRatio.Aspect32;
			else
				aspectRatio = AspectRatio.Aspect169;
		}
	}

	/// <summary>
	/// Resets per-spawn state and starts a regular enemy at the hero's position, offset by
	/// distanceFromPlayer along local x and playing the move's run animation. It keeps running in
	/// Tick until StartAction is called.
	/// </summary>
	public void Spawn(int move, float distanceFromPlayer)
	{
		spawnedKillPopup = false;
		isComboEnemy = false;
		isActive = true;
		isDead = false;
		currentMove = move;
		currentAction = 0;
		transform.position = manager.heroTransform.position;
		transform.eulerAngles = new Vector3(0, 90, 0);
		transform.Translate(distanceFromPlayer, 0, 0);
		enemyAnimation.Play(manager.moveList[currentMove].runAnimation);
		// invertMesh mirrors the model with a negative x scale; SetShieldRotation reads this sign.
		if (manager.moveList[currentMove].invertMesh)
			transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
		else
			transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
		// Reset to -1 so HandleSquibs and HandleEffects start from the first entry of the new
		// move.
		lastSquibHandled = -1;
		lastEffectHandled = -1;
		spikedMace.enabled = false;
		sword.enabled = false;
		// One time in three (Range(0, 3) yields 0, 1 or 2) the sword is swapped for the spiked
		// mace; both stay off when the move uses no sword.
		if (Random.Range(0, 3) == 1)
			spikedMace.enabled = manager.moveList[currentMove].usesSword;
		else
			sword.enabled = manager.moveList[currentMove].usesSword;
		shield.enabled = manager.moveList[currentMove].usesShield;
		axe.enabled = manager.moveList[currentMove].usesAxe;
		// The direction (0 to 2) is queued for the glyph animator and passed to the paired
		// background enemy, whose shield is turned to match it.
		int dir = Random.Range(0,3);
		NewGlyphAnimator.glyphAnimator.directionQueue.Enqueue(dir);
		manager.SpawnBackgroundEnemy(dir);
	}
	
	/// <summary>
	/// Like Spawn, but marks the enemy as a combo enemy. Tick then stops it comboDistance ahead of
	/// the hero, or of the hero root when _snapToHeroRoot is set, and starts the move itself.
	/// </summary>
	public void ComboSpawn(int move, float distanceFromHero, bool _snapToHeroRoot ,float distanceFromPlayerToStart)
	{
		spawnedKillPopup = false;
		comboDistance = distanceFromHero;
		snapToHeroRoot = _snapToHeroRoot;
		isComboEnemy = true;
		isActive = true;
		isDead = false;
		currentMove = move;
		currentAction = 0;
		transform.position = manager.heroTransform.position;
		transform.eulerAngles = new Vector3(0, 90, 0);
		transform.Translate(distanceFromPlayerToStart, 0, 0);
		tempDistance = distanceFromPlayerToStart;
		enemyAnimation.Play(manager.moveList[currentMove].runAnimation);
		if (manager.moveList[currentMove].invertMesh)
			transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
		else
			transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
		lastSquibHandled = -1;
		lastEffectHandled = -1;
		int dir = Random.Range(0,3);
		NewGlyphAnimator.glyphAnimator.directionQueue.Enqueue(dir);
		manager.SpawnBackgroundEnemy(dir);
	}

	public void BackgroundEnemySpawn(int glyphDir)
	{
		spawnedKillPopup = false;
		isActive = true;
		isDead = false;
		transform.eulerAngles = new Vector3(0, 90, 0);
		// Flips on every background spawn, so it alternates.
		manager.wasLastInvaderBackground = !manager.wasLastInvaderBackground;
		if (!(manager.inComboMode))
		{
			// Placed at the hero root's x, then offset further on wider screens. At 16:9, for
			// example, it moves 11.5 along local x in the back row or 6 in the front row, with 2.5
			// or -1.5 along local z.
			Vector3 heroPos = manager.heroTransform.position;
			heroPos.x = Hero.hero.heroRoot.position.x;
			transform.position = heroPos;
			if (foreground)
			{
				if (aspectRatio == AspectRatio.Aspect169)
					transform.Translate(6.0f, 0, -1.5f);
				else if (aspectRatio == AspectRatio.Aspect32)
					transform.Translate(5.0f, 0, -1.5f);
				else if (aspectRatio == AspectRatio.Aspect43)
					transform.Translate(4.5f, 0, -1.5f);
			}
			else
			{
				if (aspectRatio == AspectRatio.Aspect169)
					transform.Translate(11.5f, 0, 2.5f);
				else if (aspectRatio == AspectRatio.Aspect32)
					transform.Translate(9.9f, 0, 2.5f);
				else if (aspectRatio == AspectRatio.Aspect43)
					transform.Translate(9.06f, 0, 2.5f);
			}
		}
		shield.enabled = true;
		// Weapon odds: axe half the time; otherwise the sword two times in three and the mace one
		// time in three. Overall that is 1/2 axe, 1/3 sword and 1/6 mace.
		if (Random.Range(0, 2) == 1)
		{
			if (Random.Range(0, 3) == 1)
			{
				sword.enabled = false;
				axe.enabled = false;
				spikedMace.enabled = true;
			}
			else
			{
				sword.enabled = true;
				axe.enabled = false;
				spikedMace.enabled = false;
			}
		}
		else
		{
			sword.enabled = false;
			spikedMace.enabled = false;
			axe.enabled = true;
		}
		if (Random.Range(0, 2) >= -1)
		{
			transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			enemyAnimation.Play("asdfs");
		}
		else
		{
			transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
			enemyAnimation.Play("runningRevised4Stabbing");
		}
		SetShieldRotation(glyphDir);
		// The glyph animator keeps only the glow of the most recently spawned background enemy.
		NewGlyphAnimator.glyphAnimator.shieldGlow = shieldEffect;
		shieldEffect.enabled = true;
		// In combo mode the enemy still takes its pool slot (isActive is true) but is pushed away
		// and queued. Tick's background branch moves it only after comboEnemyActivated is set.
		if (manager.inComboMode)
		{
			comboEnemyQueue.Enqueue(this);
			transform.Translate(Vector3.forward * 500.0f);
		}
		comboEnemyActivated = false;
	}
	
	/// <summary>
	/// Places a queued combo background enemy with the same hero-root offsets as
	/// BackgroundEnemySpawn, and sets comboEnemyActivated so Tick starts moving it.
	/// </summary>
	public void InitializeComboBackgroundEnemy()
	{
		Vector3 heroPos = manager.heroTransform.position;
		heroPos.x = Hero.hero.heroRoot.position.x;
		transform.position = heroPos;
		if (foreground)
		{
			if (aspectRatio == AspectRatio.Aspect169)
				transform.Translate(6.0f, 0, -1.5f);
			else if (aspectRatio == AspectRatio.Aspect32)
				transform.Translate(5.0f, 0, -1.5f);
			else if (aspectRatio == AspectRatio.Aspect43)
				transform.Translate(4.5f, 0, -1.5f);
		}
		else
		{
			if (aspectRatio == AspectRatio.Aspect169)
				transform.Translate(11.5f, 0, 2.5f);
			else if (aspectRatio == AspectRatio.Aspect32)
				transform.Translate(9.9f, 0, 2.5f);
			else if (aspectRatio == AspectRatio.Aspect43)
				transform.Translate(9.06f, 0, 2.5f);
		}
		comboEnemyActivated = true;
	}
	
	/// <summary>
	/// Returns speed × timeToArrive, where speed is the hero controller's walk speed plus 6.5. A
	/// walk speed of 3.5 and 2 s give 10 × 2 = 20. A timeToArrive of zero gives 10 / infinity = 0.
	/// </summary>
	public float DistanceFromPlayerToSpawn(float timeToArrive)
	{
		float playerSpeed = manager.waveManager.heroController.defaultWalkSpeed + 6.5f;
		return playerSpeed / (1.0f / timeToArrive);
	}
	
	/// <summary>
	/// Turns the shield's z angle by glyph direction 0 to 3; the four z values are a quarter turn
	/// apart (418.63 wraps to 58.63). A mirrored mesh reverses the mapping, 0↔3 and 1↔2. Any other
	/// value leaves the shield as it was.
	/// </summary>
	public void SetShieldRotation( int rotation)
	{
		bool inverted = (transform.localScale.x < 0);
		if (!inverted)
		{
			if (rotation == 0)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 148.6313f);
			if (rotation == 1)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 328.6313f);
			if (rotation == 2)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 418.6313f);
			if (rotation == 3)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 238.6313f);
		}
		else
		{
			if (rotation == 3)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 148.6313f);
			if (rotation == 2)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 328.6313f);
			if (rotation == 1)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 418.6313f);
			if (rotation == 0)
				shield.transform.localEulerAngles = new Vector3(75.22773f, 238.6986f, 238.6313f);
		}
	}

	public void Tick()
	{
		if (backgroundEnemy) 	//in background
		{
			if ((comboEnemyActivated) || (!manager.inComboMode))	//all background enemies in straight mode, active only combo background enemy in combo mode
			{
				// Moves 4 units/s in the foreground row and 6.5 in the back row. The enemy retires
				// once the hero's x is more than 3 ahead of its own.
				transform.Translate(((foreground) ? 4.0f : 6.5f) * -Time.deltaTime, 0, 0);
				if (Hero.hero.transform.position.x - transform.position.x > 3.0f)
				{
					shieldEffect.enabled = false;
					isActive = false;
					transform.position = new Vector3(Random.Range(0f, 1000f), 0, Random.Range(-5555f, -6666f));
					foreach (SquibSet squib in squibs)
						squib.DisableAll();
				}
				return;
			}
		}
		
		// Dead enemies stay in place for ten seconds, then retire and are parked.
		if (isDead && Time.time - deathTime > 10)
		{
			isActive = false;
			transform.position = new Vector3(Random.Range(0f, 1000f), 0, Random.Range(-5555f, -6666f));
		}
		if (isDoingMove)
			UpdateAction();
		if ((!isDead) && (!isDoingMove))
		{
			transform.Translate(manager.baseRunSpeed * -Time.deltaTime, 0, 0);
			if (isComboEnemy)
			{
				Vector3 tarPos = ((snapToHeroRoot)
					? Hero.hero.heroRoot.position
					: Hero.hero.transform.position);

				// The enemy is snapped to exactly comboDistance from the target, so the action
				// always starts at the same spacing. With comboDistance 2, target x 10 and enemy x
				// 11.8, it is moved to x 12. moveStartTime then starts the squib, effect and popup
				// timers.
				if ((isComboEnemy) && (transform.position.x - tarPos.x < comboDistance))
				{
					transform.position = new Vector3(tarPos.x + comboDistance, transform.position.y, transform.position.z);
					StartAction();
					manager.comboAttackStarted = true;
					moveStartTime = Time.time;
				}
			}
		}
		// Fires once per spawn (guarded by spawnedKillPopup), popupSpawnTime seconds after the
		// move starts. A random blood splatter appears only when blood is enabled and the device
		// is not low-end.
		if ((moveStartTime != 0) && (Time.time - moveStartTime > manager.moveList[currentMove].popupSpawnTime) && (!spawnedKillPopup))
		{
			spawnedKillPopup = true;
			
			if ((SaveState.BloodEnabled) && (!SaveState.isLowEndDevice))
			{
				GameObject blod = Instantiate(manager.waveManager.bloodSplatters[Random.Range(0, manager.waveManager.bloodSplatters.Length)], Vector3.zero, Quaternion.identity) as GameObject;
				// Each axis gets a random sign, so the splatter lands in one of four quadrants:
				// 192 to 280 on x and 160 to 224 on y from the origin, at z -995.
				blod.transform.position = new Vector3(Random.Range(192f, 280f) * ((Random.Range(0, 2) == 1) ? 1 : -1), Random.Range(160f, 224f) * ((Random.Range(0, 2) == 1) ? 1 : -1), -995);
				blod.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
			}
		}
		
		CorrectBlobShadow();
	}
	
	/// <summary>
	/// Per-frame step of a running move. It advances along local x at the action's translateSpeed
	/// and moves to the next action once length has elapsed. After the last action it marks the
	/// enemy dead and notifies waveManager, calling DudeKilled and, in combo mode,
	/// ComboEnemyKilled.
	/// </summary>
	void UpdateAction()
	{
		transform.Translate(GetAction().translateSpeed * -Time.deltaTime, 0, 0);
		
		if ((Time.time - actionStartTime) > GetAction().length)
		{
			// With 3 actions, when index 2 ends, 2 + 1 == 3, so the enemy dies; earlier indices
			// advance to the next action.
			if (currentAction + 1 == manager.moveList[currentMove].actions.Length)
			{
				moveStartTime = 0;
				manager.waveManager.DudeKilled();
				isDead = true;
				isDoingMove = false;
				deathTime = Time.time;
				foreach (SquibSet squib in squibs)
					squib.DisableAll();
				if (manager.waveManager.comboMode)
					manager.waveManager.ComboEnemyKilled();
			}
			else
			{
				currentAction++;
				StartAction();
			}
		}
		HandleSquibs();
		HandleEffects();
	}
	
	/// <summary>
	/// Called by Tick when a combo enemy arrives and by UpdateAction for each following action. It
	/// restarts the action timer, applies the optional snap, sets the animation speed, then plays
	/// or cross-fades the action's clip.
	/// </summary>
	public void StartAction()
	{
		isDoingMove = true;
		actionStartTime = Time.time;
		
		if (GetAction().snapForwardAtStart)
		{
			// Shifts the enemy along local x by the world x gap between its transform and
			// enemyRoot.
			transform.Translate(transform.position.x - enemyRoot.position.x, 0, 0);
		}
		
		// A length of -1 is filled in from the clip length divided by animationSpeed; for example,
		// a 2.5 s clip at 1.25 gives 2 s. The value is written into the EnemyAction held by the
		// manager's moveList, so it is computed once for every enemy using that move.
		if (GetAction().length == -1)
			GetAction().length = enemyAnimation[GetAction().animationName].length / GetAction().animationSpeed;
		
		// Sets the speed on every animation state, not just the clip about to play.
		foreach (AnimationState anim in enemyAnimation)
			anim.speed = GetAction().animationSpeed;
		if (GetAction().crossFade)
			enemyAnimation.CrossFade(GetAction().animationName);
		else
			enemyAnimation.Play(GetAction().animationName);
	}
	EnemyMove.EnemyAction GetAction()
	{
		return manager.moveList[currentMove].actions[currentAction];
	}
	
	/// <summary>
	/// Index of the last fired entry in each list; the spawn methods reset both to -1.
	/// </summary>
	int lastSquibHandled = -1;
	int lastEffectHandled = -1;
	/// <summary>
	/// Fires each squib entry whose time since moveStartTime has passed, starting after
	/// lastSquibHandled. The index jumps to the latest fired entry, so entries must be in ascending
	/// time; an earlier entry not yet due when a later one fires is never fired. squibId -1 stops
	/// all squibs. Other entries emit only with blood enabled, but count as handled either way.
	/// </summary>
	void HandleSquibs()
	{
		EnemyMove move = manager.moveList[currentMove];
		for (int i = lastSquibHandled + 1; i < move.squibActions.Length; i++)
		{
			if (move.squibActions[i].timeAfterActionStart < (Time.time - moveStartTime))
			{
				if (move.squibActions[i].squibId == -1)
					DisableAllSquibs();
				else if (SaveState.BloodEnabled)
					squibs[move.squibActions[i].squibId].EmitAll(move.squibActions[i].oneShot);
				lastSquibHandled = i;
			}
		}
	}

	/// <summary>
	/// Same scheme as HandleSquibs: due effects spawn at effectPoints[effectPositionId] with their
	/// sound, in ascending time order.
	/// </summary>
	void HandleEffects()
	{
		EnemyMove move = manager.moveList[currentMove];
		for (int i = lastEffectHandled + 1; i < move.effectActions.Length; i++)
		{
			if (move.effectActions[i].timeAfterActionStart < (Time.time - moveStartTime))
			{
				SoundsAndEffects.s.SpawnEffect(move.effectActions[i].effectType, move.effectActions[i].soundType, effectPoints[move.effectActions[i].effectPositionId]);
				lastEffectHandled = i;
			}
		}
	}

	void DisableAllSquibs()
	{
		foreach (SquibSet squib in squibs)
			squib.StopAll();
	}

	/// <summary>
	/// Keeps the shadow under the animated root at a fixed ground height; Tick calls it last on its
	/// foreground path.
	/// </summary>
	public void CorrectBlobShadow()
	{
		blobShadow.position = new Vector3(enemyRoot.position.x, -0.3427966f, enemyRoot.position.z);
	}
}
