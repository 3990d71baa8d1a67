/*
 * Holds one hero move as inspector data: its actions in play order, the enemy distance that
 * triggers it, a start delay, and the indices of other moves whose actions it borrows. HeroAction
 * describes one animation step with its clip, length, forward speed, camera focus, slow-motion
 * curve and camera-points curve.
 */
using UnityEngine;

[System.Serializable]
public class HeroMove {
	public string moveName;
	public int correspondingEnemyMove = -1;
	public float distanceFromEnemyAtStart;
	public HeroAction[] actions;
	public int[] compoundActions;
	public float startDelay;

	public HeroMove Copy() {
		HeroMove newHeroMove = new HeroMove();
		newHeroMove.moveName = moveName;
		newHeroMove.correspondingEnemyMove = correspondingEnemyMove;
		newHeroMove.distanceFromEnemyAtStart = distanceFromEnemyAtStart;
		// Throws if compoundActions is null.
		newHeroMove.compoundActions = compoundActions.Clone() as int[];
		newHeroMove.startDelay = startDelay;

		newHeroMove.actions = new HeroAction[actions.Length];
		for (int i = 0; i < actions.Length; i++) {
			newHeroMove.actions[i] = actions[i].Copy();
		}
		
		return newHeroMove;
	}
	
	[System.Serializable]
	public class HeroAction {
		public string animationName;
		/// <summary>
		/// -1 means the length is filled in from the clip the first time the action starts.
		/// </summary>
		public float length;
		public float translateSpeed;
		public bool crossFade;
		public ScrollingManager.FocalPoint focalPoint;
		public AnimationCurve curve;
		/// <summary>
		/// Not serialized; HeroController rebuilds it from curve at runtime.
		/// </summary>
		[System.NonSerialized] public AnimationCurve dampenedCurve;
		public AnimationCurve cameraPointsCurve;
		public bool snapForwardAtStart;

		/// <summary>
		/// The AnimationCurve objects are shared with the original, so changing a key on the copy's
		/// curve changes both.
		/// </summary>
		public HeroAction Copy() {
			HeroAction newHeroAction = new HeroAction();
			newHeroAction.animationName = animationName;
			newHeroAction.length = length;
			newHeroAction.translateSpeed = translateSpeed;
			newHeroAction.crossFade = crossFade;
			newHeroAction.focalPoint = focalPoint;
			newHeroAction.curve = curve;
			newHeroAction.dampenedCurve = dampenedCurve;
			newHeroAction.cameraPointsCurve = cameraPointsCurve;
			newHeroAction.snapForwardAtStart = snapForwardAtStart;
			
			return newHeroAction;
			
		}
	}
	
	[System.Serializable]
	public class CameraAction {
		public float startTime;
		public float timeToTranslate;
		public int shotIndex;
	}
}
