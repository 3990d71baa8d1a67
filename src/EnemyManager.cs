/*
 * Owns a fixed pool of 15 enemies and the move data they read. Start fills the pool and registers
 * itself as Enemy.manager, and each frame Tick forwards to the active enemies. The spawn methods
 * claim an inactive enemy and set backgroundEnemy and inComboMode before calling that enemy's
 * spawn, so the paired background spawn sees the right mode. They return null when no enemy is
 * free.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
	public WaveManager waveManager;
	public Enemy[] enemyPrefabs;
	public List<Enemy> enemyPool;
	public Transform heroTransform;
	/// <summary>
	/// Picks the earliest-spawned enemy still running in. Ids come from an increasing counter, so
	/// the smallest id among active, live, non-background enemies not doing a move wins; returns
	/// null when there is none.
	/// </summary>
	public Enemy ActiveEnemy
	{
		get
		{
			Enemy returnEnemy = null;
			int lowestID = 268435455;
			for (int i = 0; i < enemyPool.Count; i++)
			{
				if ((enemyPool[i].isActive) && (!enemyPool[i].isDoingMove) && (!enemyPool[i].isDead) && (enemyPool[i].enemyId < lowestID) && (!enemyPool[i].backgroundEnemy))
				{
					returnEnemy = enemyPool[i];
					lowestID = enemyPool[i].enemyId;
				}
			}
			return returnEnemy;
		}
	}
	public EnemyMove[] moveList;
	public EnemyMove.MultiMoveSet[] multiMoveList;
	public float baseRunSpeed;
	[System.NonSerialized] public bool inComboMode, comboAttackStarted;
	int lastEnemyId = -1;
	[System.NonSerialized] public bool wasLastInvaderBackground;
	
	// Editor
	public int moveToDelete;
	public int comboMoveToDelete;

	void Start()
	{
		Enemy.manager = this;
		// Each slot gets a random prefab, runs Init (armor, helmet, aspect ratio), is named with
		// its index, and has its animation sampled.
		enemyPool = new List<Enemy>(15);
		for (int i = 0; i < 15; i++)
		{
			enemyPool.Add(Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)]) as Enemy);
			enemyPool[i].Init();
			enemyPool[i].name = "Bad Man " + i;
			enemyPool[i].animation.Sample();
		}
	}
	
	public void Tick()
	{
		foreach (Enemy enemy in enemyPool)
		{
			if (enemy.isActive)
				enemy.Tick();
		}
	}
	
	public Enemy SpawnEnemy(int move, float distanceFromPlayer)
	{
		// Chooses a random inactive enemy; the other spawn methods take the first inactive one in
		// pool order.
		List<Enemy> inactiveEnemies = new List<Enemy>();
		foreach (Enemy enemy in enemyPool)
		{
			if (!enemy.isActive)
				inactiveEnemies.Add(enemy);
		}
		if (inactiveEnemies.Count == 0)
			return null;
		Enemy chosenEnemy = inactiveEnemies[Random.Range(0, inactiveEnemies.Count)];
		chosenEnemy.backgroundEnemy = false;
		// Cleared before Spawn, so the background enemy that Spawn requests is placed directly
		// rather than queued.
		inComboMode = false;
		// Ids start at 0 and share one counter across regular and combo spawns.
		chosenEnemy.enemyId = ++lastEnemyId;
		chosenEnemy.Spawn(move, distanceFromPlayer);
		return chosenEnemy;
	}
	
	public Enemy SpawnComboEnemy(int move, float attackDistanceFromHero, bool snapToHeroRoot, float distanceFromHeroToStart)
	{
		foreach (Enemy enemy in enemyPool)
		{
			if (!enemy.isActive)
			{
				enemy.backgroundEnemy = false;
				// Set before ComboSpawn, so its paired background enemy is queued.
				inComboMode = true;
				enemy.enemyId = ++lastEnemyId;
				enemy.ComboSpawn(move, attackDistanceFromHero, snapToHeroRoot, distanceFromHeroToStart);
				return enemy;
			}
		}
		return null;
	}
	
	public Enemy SpawnBackgroundEnemy(int glyphDir)
	{		
		foreach (Enemy enemy in enemyPool)
		{
			if (!enemy.isActive)
			{
				enemy.backgroundEnemy = true;
				enemy.BackgroundEnemySpawn(glyphDir);
				return enemy;
			}
		}
		return null;
	}
	
	/// <summary>
	/// True when no active enemy is alive. Dead enemies still active during their ten-second linger
	/// count as dead, but any active background enemy (isDead false) makes it return false.
	/// </summary>
	public bool AllEnemiesDead()
	{
		foreach (Enemy enemy in enemyPool)
		{
			if ((enemy.isActive) && (!enemy.isDead))
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Does nothing in combo mode. Otherwise each live active enemy, background ones included, that
	/// is more than minDistance ahead in x is pulled back to exactly minDistance: with min 8, hero
	/// x 0 and enemy x 15, the enemy moves to 8.
	/// </summary>
	public void WarpToNearHero(float minDistance)
	{
		foreach (Enemy enemy in enemyPool)
		{
			if ((enemy.isActive) && (!enemy.isDead) && (!inComboMode))
			{
				if (enemy.transform.position.x - heroTransform.position.x > minDistance)
					enemy.transform.position = new Vector3(heroTransform.position.x + minDistance, enemy.transform.position.y, enemy.transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Resets every pool enemy, marking each dead as well as inactive, and clears both combo flags.
	/// </summary>
	public void ClearAllEnemies()
	{
		foreach (Enemy enemy in enemyPool)
		{
			enemy.isActive = false;
			enemy.isDead = true;
			enemy.isDoingMove = false;
			enemy.gameObject.transform.position = new Vector3(Random.Range(0f, 1000f), 0, Random.Range(-5555f, -6666f));
			enemy.backgroundEnemy = false;
		}
		inComboMode = false;
		comboAttackStarted = false;
	}
	
	public void ClearAllBackgroundEnemies()
	{
		foreach (Enemy enemy in enemyPool)
		{
			if (enemy.backgroundEnemy)
			{
				enemy.isActive = false;
				enemy.isDead = true;
				enemy.isDoingMove = false;
				enemy.gameObject.transform.position = new Vector3(Random.Range(0f, 1000f), 0, Random.Range(-5555f, -6666f));
				enemy.backgroundEnemy = false;
			}
		}
		// Also drops any combo background enemies still waiting to be placed.
		Enemy.comboEnemyQueue.Clear();
	}
	
	/// <summary>
	/// An out-of-range index is ignored. Otherwise the array is rebuilt without the entry; Remove
	/// drops the first element equal to moveList[moveToDelete].
	/// </summary>
	public void EditorDeleteMove()
	{
		if ((moveList.Length <= moveToDelete) || (moveToDelete < 0))
			return;
		List<EnemyMove> remainingMoves = new List<EnemyMove>();
		foreach (EnemyMove move in moveList)
			remainingMoves.Add(move);
		remainingMoves.Remove(moveList[moveToDelete]);
		moveList = new EnemyMove[remainingMoves.Count];
		for (int i = 0; i < remainingMoves.Count; i++)
			moveList[i] = remainingMoves[i];
	}
	
	/// <summary>
	/// Returns "NOMOVE" when the index lies outside the array.
	/// </summary>
	public string EditorGetMoveName()
	{
		if ((moveList.Length <= moveToDelete) || (moveToDelete < 0))
			return "NOMOVE";
		return moveList[moveToDelete].moveName;
	}
	
	public void EditorDeleteComboMove()
	{
		if ((multiMoveList.Length <= comboMoveToDelete) || (comboMoveToDelete < 0))
			return;
		List<EnemyMove.MultiMoveSet> remainingMoves = new List<EnemyMove.MultiMoveSet>();
		foreach (EnemyMove.MultiMoveSet move in multiMoveList)
			remainingMoves.Add(move);
		remainingMoves.Remove(multiMoveList[comboMoveToDelete]);
		multiMoveList = new EnemyMove.MultiMoveSet[remainingMoves.Count];
		for (int i = 0; i < remainingMoves.Count; i++)
			multiMoveList[i] = remainingMoves[i];
	}
	
	public string EditorGetComboMoveName()
	{
		if ((multiMoveList.Length <= comboMoveToDelete) || (comboMoveToDelete < 0))
			return "NOMOVE";
		return multiMoveList[comboMoveToDelete].referenceName;
	}
}
