/*
 * Holds one wave step as data, pairing a hero move index with enemy move indices, a total time and
 * glyph trigger times; Copy makes a runtime instance tied to a given glyph.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveManagerMove {
	public string referenceName;
	public int heroMoveId;
	public int enemyMoveId;
	public int enemyMultiMoveId;
	public float totalMoveTime;
	[NonSerialized] public int glyph; 
	/// <summary>
	/// HeroController reads these as seconds after the combo enemies were initialized, firing one
	/// glyph per entry in order.
	/// </summary>
	public float[] glyphTimeOffsets;
	
	public WaveManagerMove Copy(int glyphId) {
		WaveManagerMove newMove = new WaveManagerMove();
		newMove.referenceName = this.referenceName;
		newMove.heroMoveId = this.heroMoveId;
		newMove.enemyMoveId = this.enemyMoveId;
		newMove.enemyMultiMoveId = this.enemyMultiMoveId;
		newMove.totalMoveTime = this.totalMoveTime;
		newMove.glyph = glyphId;
		return newMove;
	}

	[Serializable]
	public class GlyphSpawnNode {
		public int action;
		public int node;	
	}
	
	[Serializable]
	public class IntroDrop {
		public AnimationCurve slomoCurve;
		public AnimationCurve cameraPointsCurve;
		public int frameDelayFromLevelStart = 20; 
		[NonSerialized] public float dropAnimLength;
	}
}
