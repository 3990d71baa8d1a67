/*
 * Serializable data for scripted enemy moves, edited in the inspector and read by Enemy through
 * EnemyManager.moveList. Each move holds a run animation, actions played in order, weapon flags,
 * and squib and effect triggers timed from the move's start. MultiMoveSet groups MultiMove entries
 * under a reference name.
 */
using UnityEngine;

[System.Serializable]
public class EnemyMove
{
	public string moveName;
	public EnemyAction[] actions;
	public string runAnimation;
	public bool usesSword = true;
	public bool usesShield = true;
	public bool usesAxe;
	public float distanceFromHeroAtStart;
	public SquibAction[] squibActions;
	public EffectAction[] effectActions;
	public bool invertMesh;
	public float popupSpawnTime;
	[System.Serializable]
	public class MultiMoveSet
	{
		public string referenceName;
		public MultiMove[] moves;
	}
	[System.Serializable]
	public class MultiMove
	{
		public int moveId;
		public float timeToReachHero;
		public bool snapToHeroRoot = true;
	}
	[System.Serializable]
	public class EnemyAction
	{
		public string animationName;
		/// <summary>
		/// -1 is replaced on first use by the clip length divided by animationSpeed.
		/// </summary>
		public float length;
		public float translateSpeed;
		public bool crossFade;
		public bool snapForwardAtStart;
		public float animationSpeed = 1.25f;
		public float snapToHero = -1;
	}
	[System.Serializable]
	public class SquibAction
	{
		public float timeAfterActionStart;
		public bool oneShot;
		/// <summary>
		/// -1 stops all squibs instead of emitting one set.
		/// </summary>
		public int squibId = -1;
	}
	[System.Serializable]
	public class EffectAction
	{
		public SoundsAndEffects.EffectType effectType;
		public SoundsAndEffects.SoundType soundType;
		/// <summary>
		/// Measured from the move's start, not from the current action's.
		/// </summary>
		public float timeAfterActionStart;
		public int effectPositionId;
	}
}
