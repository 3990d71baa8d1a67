/*
 * Builds the battle's fixed tables as fresh arrays on each call. The tables are linked by array
 * position: Moves() pairs hero and invader moves by their index in HeroMoves() and EnemyMoves(),
 * and ComboMoves() picks hero move 3 and combo set 0. Reordering any array must be matched in
 * every table that indexes it.
 */
using UnityEngine;
using P = BattleParts;

// The battle's data as the scene file held it: waves, hero moves, invader moves, combo sets, the intro drop.
public static class BattleMoves {
	/// <summary>
	/// Each wave is longer and more likely to throw a combo set than the one before (20, 25, 30;
	/// 0.3, 0.5, 0.6). Fields a wave leaves out, such as slomoDampen in the first, keep whatever
	/// WaveData.Wave gives them.
	/// </summary>
	public static WaveData.Wave[] Waves() {
		return new WaveData.Wave[] {
			new WaveData.Wave { length = 20, comboChance = 0.3f, arrowHailTime = 15, displayGlyph = true, goldBonusPerEnemy = 15, goldBonusPerArrowHail = 50 },
			new WaveData.Wave { length = 25, comboChance = 0.5f, arrowHailTime = 20, displayGlyph = true, slomoDampen = 0.3f, goldBonusPerEnemy = 20, goldBonusPerArrowHail = 60 },
			new WaveData.Wave { length = 30, comboChance = 0.6f, arrowHailTime = 20, displayGlyph = true, slomoDampen = 0.6f, glyphCrossScreenTime = 1.6f, goldBonusPerEnemy = 25, goldBonusPerArrowHail = 75 },
		};
	}

	// Hero moves 0-2 answer single invaders, move 3 strings their actions together for a combo set.
	// Camera curves hold shot numbers in hundredths; each follow-up action goes from the shot its
	// move ended on back to the battle shot 0.
	public static HeroMove[] HeroMoves() {
		// Curves are (time, value) pairs for P.Curve. For example, the leap's camera goes from
		// shot 3 to shot 4 over its first action, then overheadSlash takes it from 4 to 0. Each
		// first action's slomo curve starts and ends at 1 with a flat dip between, such as 0.35
		// from 0.3 to 0.7 for the thrust. comboTriple's compoundActions 0, 2, 1 follow the order
		// of the "triple" set's moveIds.
		return new HeroMove[] {
			Hero("thrust", 0, Act("stepThrust", -1, 1.5f, P.Curve(0, 1, 0.3f, 0.35f, 0.7f, 0.35f, 1, 1), P.Curve(0, 0.01f, 0.5f, 0.02f, 1, 0)), Act("slash2", -1, 0.5f, Flat(), P.Curve(0, 0, 1, 0))),
			Hero("leap", 1, Act("leap", -1, 2f, P.Curve(0, 1, 0.4f, 0.3f, 0.8f, 0.3f, 1, 1), P.Curve(0, 0.03f, 1, 0.04f)), Act("overheadSlash", -1, 0, Flat(), P.Curve(0, 0.04f, 1, 0))),
			Hero("bash", 2, Act("shieldBash", -1, 1f, P.Curve(0, 1, 0.2f, 0.4f, 0.6f, 0.4f, 1, 1), P.Curve(0, 0.05f, 1, 0.06f)), Act("slash1", -1, 0.5f, Flat(), P.Curve(0, 0.06f, 1, 0))),
			new HeroMove { moveName = "comboTriple", correspondingEnemyMove = -1, distanceFromEnemyAtStart = 2.5f, actions = new HeroMove.HeroAction[0], compoundActions = new int[] { 0, 2, 1 } },
		};
	}

	static HeroMove Hero(string name, int enemyMove, params HeroMove.HeroAction[] actions) {
		// Every single move starts 2.5 from its invader and gets an empty, not null,
		// compoundActions array.
		return new HeroMove { moveName = name, correspondingEnemyMove = enemyMove, distanceFromEnemyAtStart = 2.5f, actions = actions, compoundActions = new int[0] };
	}

	static HeroMove.HeroAction Act(string clip, float length, float speed, AnimationCurve slomo, AnimationCurve cameraPoints) {
		// Every caller passes -1 for length, and speed becomes translateSpeed, which is 0 for
		// overheadSlash.
		return new HeroMove.HeroAction { animationName = clip, length = length, translateSpeed = speed, crossFade = true,
			focalPoint = ScrollingManager.FocalPoint.HeroRoot, curve = slomo, cameraPointsCurve = cameraPoints };
	}

	static AnimationCurve Flat() {
		// Holds the slomo value at 1 through the whole follow-up action.
		return P.Curve(0, 1, 1, 1);
	}

	// Invader moves 0-2 answer the hero moves; their last action is the death.
	public static EnemyMove[] EnemyMoves() {
		// The order must match each hero move's correspondingEnemyMove and the enemyMoveId in
		// Moves().
		return new EnemyMove[] {
			Enemy("thrustVictim", "attack1", "death1", 0.9f),
			Enemy("leapVictim", "attack2", "death2", 1.1f),
			Enemy("bashVictim", "attack1", "death3", 0.8f),
		};
	}

	static EnemyMove Enemy(string name, string attack, string death, float bloodTime) {
		// All timing hangs on bloodTime. For thrustVictim (0.9), the popup, squib 0 and FleshSlash
		// come at 0.9, Pain at 1.0 and squib -1 at 1.9, while the spark comes at 0.4 whatever
		// bloodTime is. Effect positions 0 and 1 and squib 0 index the points and the blood set
		// that BattlePrefabs.Invader builds.
		return new EnemyMove {
			moveName = name, runAnimation = "run", distanceFromHeroAtStart = 2.5f, popupSpawnTime = bloodTime,
			actions = new EnemyMove.EnemyAction[] {
				new EnemyMove.EnemyAction { animationName = attack, length = -1, crossFade = true },
				new EnemyMove.EnemyAction { animationName = death, length = -1, translateSpeed = -0.5f, crossFade = true },
			},
			squibActions = new EnemyMove.SquibAction[] {
				new EnemyMove.SquibAction { timeAfterActionStart = bloodTime, oneShot = true, squibId = 0 },
				new EnemyMove.SquibAction { timeAfterActionStart = bloodTime + 1f, squibId = -1 },
			},
			effectActions = new EnemyMove.EffectAction[] {
				new EnemyMove.EffectAction { effectType = SoundsAndEffects.EffectType.MetalSpark, soundType = SoundsAndEffects.SoundType.SwordOnShield, timeAfterActionStart = 0.4f, effectPositionId = 0 },
				new EnemyMove.EffectAction { effectType = SoundsAndEffects.EffectType.None, soundType = SoundsAndEffects.SoundType.FleshSlash, timeAfterActionStart = bloodTime, effectPositionId = 1 },
				new EnemyMove.EffectAction { effectType = SoundsAndEffects.EffectType.None, soundType = SoundsAndEffects.SoundType.Pain, timeAfterActionStart = bloodTime + 0.1f, effectPositionId = 1 },
			},
		};
	}

	public static EnemyMove.MultiMoveSet[] ComboSets() {
		// Invaders 0, 2 and 1 reach the hero one second apart, at 1.5, 2.5 and 3.5.
		return new EnemyMove.MultiMoveSet[] {
			new EnemyMove.MultiMoveSet { referenceName = "triple", moves = new EnemyMove.MultiMove[] {
				new EnemyMove.MultiMove { moveId = 0, timeToReachHero = 1.5f },
				new EnemyMove.MultiMove { moveId = 2, timeToReachHero = 2.5f },
				new EnemyMove.MultiMove { moveId = 1, timeToReachHero = 3.5f },
			} },
		};
	}

	public static WaveManagerMove[] Moves() {
		return new WaveManagerMove[] {
			new WaveManagerMove { referenceName = "thrust", heroMoveId = 0, enemyMoveId = 0, totalMoveTime = 2 },
			new WaveManagerMove { referenceName = "leap", heroMoveId = 1, enemyMoveId = 1, totalMoveTime = 2 },
			new WaveManagerMove { referenceName = "bash", heroMoveId = 2, enemyMoveId = 2, totalMoveTime = 2 },
		};
	}

	public static WaveManagerMove[] ComboMoves() {
		// The three glyph offsets, 0.8 apart, match the set's three invaders in count, and
		// totalMoveTime 5 runs past the last arrival at 3.5.
		return new WaveManagerMove[] {
			new WaveManagerMove { referenceName = "triple", heroMoveId = 3, enemyMultiMoveId = 0, totalMoveTime = 5, glyphTimeOffsets = new float[] { 0.2f, 1f, 1.8f } },
		};
	}

	// The hero drops in slow motion while the camera moves from shot 5 through 2 to the battle shot 0.
	public static WaveManagerMove.IntroDrop IntroDrop() {
		// The slomo value holds 0.5 until 0.6 and reaches 1 at 0.9. The camera reaches shot 2 at
		// 1.5 and shot 0 at 3.
		return new WaveManagerMove.IntroDrop {
			slomoCurve = P.Curve(0, 0.5f, 0.6f, 0.5f, 0.9f, 1, 1, 1),
			cameraPointsCurve = P.Curve(0, 0.05f, 1.5f, 0.02f, 3, 0),
			frameDelayFromLevelStart = 20,
		};
	}
}
