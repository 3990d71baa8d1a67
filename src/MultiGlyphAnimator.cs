/*
 * Animates a set of directional swipe glyphs that slide across the screen, and judges the player's
 * swipes against them in order. NewGlyphSet builds a fail, a normal and a glow sprite for each
 * glyph off to the right and sets the crossing speed. ActivateGlyph then brings the glyphs into
 * play one by one at this object's origin. Each LateUpdate moves and fades the active glyphs,
 * fails any that pass the left edge unswiped, and compares WaveManager's pending swipe with the
 * next unjudged glyph. lastGlyphSwiped and multiGlyphState carry the progress: processing runs
 * while the state is not -1 and stops once the last glyph is judged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiGlyphAnimator : MonoBehaviour
{
	/// <summary>
	/// Static handle to this instance, set in Awake.
	/// </summary>
	public static MultiGlyphAnimator multiGlyphAnimator;
	public WaveManager waveManager;
	
	/// <summary>
	/// Returns the glyph after lastGlyphSwiped, or null when all glyphs are judged or that glyph is
	/// not yet in play. For example, after two of five glyphs are judged it returns index 2, but
	/// only once ActivateGlyph has set its inPlay.
	/// </summary>
	public GlyphGroup CurrentGlyph
	{
		get
		{
			if(lastGlyphSwiped == glyphGroups.Count - 1)
				return null;
			else if(!glyphGroups[lastGlyphSwiped + 1].inPlay)
				return null;
			
			return glyphGroups[lastGlyphSwiped + 1];
		}
	}
	
	/// <summary>
	/// Template sprites for each direction and state, which GetNewRenderer clones for every glyph.
	/// </summary>
	public Renderer downFail;
	public Renderer downNormal;
	public Renderer downGlow;
	public Renderer upFail;
	public Renderer upNormal;
	public Renderer upGlow;
	public Renderer leftFail;
	public Renderer leftNormal;
	public Renderer leftGlow;
	public Renderer rightFail;
	public Renderer rightNormal;
	public Renderer rightGlow;
	
	public int glyphsMissed;
	
	private float screenCrossSpeed;
		
	/// <summary>
	/// -1 means idle and makes LateUpdate skip all work. NewGlyphSet sets it to -2, and LateUpdate
	/// puts it back to -1 after the last glyph is judged.
	/// </summary>
	public int multiGlyphState = -1;
	/// <summary>
	/// Index of the last judged glyph, -1 before any. A hit, a wrong swipe or an edge miss each
	/// advance it by one.
	/// </summary>
	private int lastGlyphSwiped = -1;
	
	/// <summary>
	/// Screen width scaled to a height of 768 units; for example, 1136x640 gives round(1.775*768) =
	/// 1363.
	/// </summary>
	private int pseudoHorizontalRes;
	private int activeGlyphs;
	
	public Vector2 glyphCoordinateSize = new Vector2(64, 64);
	
	private float lastRealTime;
	
	public List<GlyphGroup> glyphGroups;
	
	
	private void Awake()
	{
		waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		multiGlyphAnimator = this;
		glyphGroups = new List<GlyphGroup>();
		pseudoHorizontalRes = Mathf.RoundToInt((float)Screen.width/(float)Screen.height*768);
		lastRealTime = Time.realtimeSinceStartup;			
	}
	
	private void LateUpdate()
	{
		// Uses real time, not scaled game time. lastRealTime is updated before the pause check, so
		// time spent paused is not applied as one large step on resume.
		float interval = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	
		if(PauseMenu.paused || multiGlyphState == -1)
			return;
		
		for(int i = 0; i < activeGlyphs; i++)
		{	
			// The speed is negated and scaled by 0.333 here; GlyphGroup.Translate then picks the
			// local axis and sign from the glyph's direction.
			glyphGroups[i].Translate(interval * -screenCrossSpeed * 0.333f);
			glyphGroups[i].Tick();
		}
		
		if(glyphGroups.Count == 0 || CurrentGlyph == null)
			return;
		
		for(int k = 0; k < activeGlyphs; k++)
		{
			// The left limit sits 64 units inside half the pseudo width, e.g. -(1024/2 - 64) =
			// -448, and is tested against the fail sprite's world x.
			if(glyphGroups[k].fail.transform.position.x < -(pseudoHorizontalRes/2 - 64))
			{
				// normal.enabled is false once a glyph shows its fail or glow sprite, so judged
				// glyphs are skipped here; outOfBounds keeps a glyph from failing twice.
				if(!(glyphGroups[k].outOfBounds) && glyphGroups[k].normal.enabled)
				{
					StatisticsManager.statisticsManager.ScoreFailed();
					waveManager.SpawnLightningBolt();
					
					glyphGroups[k].SetDisplayMode(1);
					
					lastGlyphSwiped++;
					waveManager.MissedMultiGlpyh();
					
					glyphGroups[k].outOfBounds = true;
				}
			}
		}
		
		// Nothing is judged when no swipe is pending, every glyph is already judged, or the edge
		// misses above moved past the last active glyph.
		if(waveManager.currentSwipeType == (int)InputManager.SwipeType.None || lastGlyphSwiped == glyphGroups.Count-1 || CurrentGlyph == null)
		{
		}
		else if(waveManager.currentSwipeType == CurrentGlyph.glyphDirection)
		{
			// The swipe type's integer value is compared directly with glyphDirection, so the 0 to
			// 3 numbering in GetNewRenderer has to line up with it. Clearing the swipe consumes
			// it, so the next frame does not judge it again.
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			// CurrentGlyph is read before lastGlyphSwiped advances, so the glow shows on the glyph
			// that was just hit.
			CurrentGlyph.SetDisplayMode(2);
			
			StatisticsManager.statisticsManager.Scored();
			SoundsAndEffects.s.audio.PlayOneShot(SoundsAndEffects.s.swipeGood);
			
			lastGlyphSwiped++;
			
			if(SaveState.BloodEnabled && !SaveState.isLowEndDevice)
			{
				GameObject splat = Instantiate(waveManager.bloodSplatters[UnityEngine.Random.Range(0,waveManager.bloodSplatters.Length)], Vector3.zero, Quaternion.identity) as GameObject;
				// The splatter lands at a random x from 192 to 280 and y from 160 to 224, at z
				// -995. Each sign is flipped by an integer Range(0,2), which yields 0 or 1.
				splat.transform.position = new Vector3(UnityEngine.Random.Range(192f, 280f) * ((UnityEngine.Random.Range(0,2) == 1) ? 1 : -1), UnityEngine.Random.Range(160f, 224f) * ((UnityEngine.Random.Range(0,2) == 1) ? 1 : -1), -995);
				splat.transform.eulerAngles = new Vector3(0,0,UnityEngine.Random.Range(0,360));
			}
		}
		else
		{
			// A swipe in any other direction fails the current glyph the same way as letting it
			// cross the edge.
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			
			CurrentGlyph.SetDisplayMode(1);
			StatisticsManager.statisticsManager.ScoreFailed();
			
			waveManager.SpawnLightningBolt();
			
			lastGlyphSwiped++;
			waveManager.MissedMultiGlpyh();
		}
		
		// Returns to idle once the last glyph is judged, e.g. index 4 in a five-glyph set.
		if(lastGlyphSwiped == glyphGroups.Count-1)
		{
			multiGlyphState = -1;
		}
		
	}
	
	/// <summary>
	/// Destroys every glyph's objects and returns to idle; lastGlyphSwiped keeps its value until
	/// the next NewGlyphSet.
	/// </summary>
	public void Cancel()
	{
		foreach(GlyphGroup group in glyphGroups)
		{
			group.DestroyMeshes();
		}
		
		glyphGroups.Clear();
		multiGlyphState = -1;	
		activeGlyphs = 0;
	}
	
	/// <summary>
	/// Brings the next glyph into play and moves its sprites to this object's origin, where the
	/// crossing starts. Calls beyond the set size only raise the counter.
	/// </summary>
	public void ActivateGlyph()
	{
		activeGlyphs++;
		
		if(activeGlyphs <= glyphGroups.Count)
		{
			glyphGroups[activeGlyphs-1].inPlay = true;
			
			glyphGroups[activeGlyphs-1].fail.transform.localPosition = Vector3.zero;
			glyphGroups[activeGlyphs-1].glow.transform.localPosition = Vector3.zero;
			glyphGroups[activeGlyphs-1].normal.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Destroys the previous set, then lines up numGlyphs glyphs 128 units apart, starting 64 past
	/// the right half-width; a pseudo width of 1024 gives x = 576, 704, 832. The speed covers the
	/// pseudo width plus 192, e.g. (1024 + 192) / 4 s = 304 units per second before LateUpdate's
	/// 0.333 scale.
	/// </summary>
	public void NewGlyphSet(int numGlyphs, float secondsToCrossScreen)
	{
		foreach(GlyphGroup group in glyphGroups)
		{
			group.DestroyMeshes();
		}
		
		activeGlyphs = 0;
		glyphsMissed = 0;
		glyphGroups.Clear();
		
		screenCrossSpeed = (pseudoHorizontalRes + 192) / secondsToCrossScreen;
		
		for(int i = 0; i < numGlyphs; i++)
		{
			// The integer Range excludes its upper bound, so directions are 0 to 3.
			int rand = UnityEngine.Random.Range(0,4);
			glyphGroups.Add(new GlyphGroup(GetNewRenderer(rand, 0), GetNewRenderer(rand, 1), GetNewRenderer(rand, 2), rand));
	
			glyphGroups[glyphGroups.Count-1].fail.GetComponent<Sprite>().SetSize(glyphCoordinateSize.x, glyphCoordinateSize.y);
			glyphGroups[glyphGroups.Count-1].glow.GetComponent<Sprite>().SetSize(glyphCoordinateSize.x, glyphCoordinateSize.y);
			glyphGroups[glyphGroups.Count-1].normal.GetComponent<Sprite>().SetSize(glyphCoordinateSize.x, glyphCoordinateSize.y);
	
			glyphGroups[glyphGroups.Count-1].fail.transform.parent = transform;
			glyphGroups[glyphGroups.Count-1].glow.transform.parent = transform;
			glyphGroups[glyphGroups.Count-1].normal.transform.parent = transform;
			
			glyphGroups[glyphGroups.Count-1].fail.transform.localPosition = new Vector3(pseudoHorizontalRes/2 + 64 + (i * 128), 0, 0);
			glyphGroups[glyphGroups.Count-1].glow.transform.localPosition = new Vector3(pseudoHorizontalRes/2 + 64 + (i * 128), 0, 0);
			glyphGroups[glyphGroups.Count-1].normal.transform.localPosition = new Vector3(pseudoHorizontalRes/2+ 64 + (i * 128), 0, 0);
			
			glyphGroups[glyphGroups.Count-1].SetDisplayMode(0);
		}
		
		// -2 lets LateUpdate run, and lastGlyphSwiped = -1 makes index 0 the first glyph to judge.
		multiGlyphState = -2;
		lastGlyphSwiped = -1;
	
	
	}
	
	/// <summary>
	/// Clones a template at the world origin: direction 0 is up, 1 down, 2 left and anything else
	/// right; type 0 is fail, 1 normal and anything else glow. The caller reparents and positions
	/// the clone.
	/// </summary>
	private Renderer GetNewRenderer(int dir, int type)
	{
		if(dir == 0)
		{
			if(type == 0)
				return (Instantiate(upFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else if(type == 1)
				return (Instantiate(upNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else
				return (Instantiate(upGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
				
		}
		else if(dir == 1)
		{
			if(type == 0)
				return (Instantiate(downFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else if(type == 1)
				return (Instantiate(downNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else
				return (Instantiate(downGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		else if(dir == 2)
		{
			if(type == 0)
				return (Instantiate(leftFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else if(type == 1)
				return (Instantiate(leftNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else
				return (Instantiate(leftGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		else
		{
			if(type == 0)
				return (Instantiate(rightFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else if(type == 1)
				return (Instantiate(rightNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else
				return (Instantiate(rightGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
	}
	
	
	/// <summary>
	/// Holds one glyph's three sprites, which move together, along with the direction it expects
	/// and its in-play and missed flags.
	/// </summary>
	public class GlyphGroup
	{
		public int  		 glyphDirection;
		
		public Renderer 	 fail;
		public Renderer 	 normal;
		public Renderer      glow;
		
		private float       hitTime;
		
		public bool 		 inPlay;
		public bool 		 outOfBounds;
		
		public GlyphGroup(Renderer f, Renderer n, Renderer g, int dir)
		{
			fail = f;
			normal = n;
			glow = g;
			glyphDirection = dir; 
		}
		
		/// <summary>
		/// Moves all three sprites along local y for directions 0 and 1, or local x for 2 and 3,
		/// with opposite signs within each pair. Transform.Translate works in the object's own
		/// space by default.
		/// </summary>
		public void Translate(float distance)
		{
			Vector3 translateBy = Vector3.zero;
			
			if(glyphDirection == 0) translateBy.y = -distance;
			if(glyphDirection == 1) translateBy.y = distance;
			if(glyphDirection == 2) translateBy.x = distance;
			if(glyphDirection == 3) translateBy.x = -distance;
			
			fail.transform.Translate(translateBy);
			normal.transform.Translate(translateBy);
			glow.transform.Translate(translateBy);
		}
		
		public void DestroyMeshes()
		{
			GameObject.Destroy(fail.gameObject);
			GameObject.Destroy(normal.gameObject);
			GameObject.Destroy(glow.gameObject);
		}
		
		/// <summary>
		/// 0 - normal mode
		/// 1 - fail mode
		/// 2 - glow mode
		/// </summary>
		public void SetDisplayMode(int mode)
		{
			// All three sprites are hidden first so that exactly one shows; any mode other than 0
			// or 1 also shows glow. Fail and glow record hitTime, which Tick fades from.
			fail.enabled = false;
			normal.enabled = false;
			glow.enabled = false;
			
			if(mode == 0)
			{
				normal.enabled = true;
			}
			else if(mode == 1)
			{
				fail.enabled = true;
				hitTime = Time.realtimeSinceStartup;
			}
			else
			{
				glow.enabled = true;
				hitTime = Time.realtimeSinceStartup;
			}
		}
		
		/// <summary>
		/// Fades the fail or glow alpha from 1 over one second after hitTime, so 0.25 s after a hit
		/// gives alpha 0.75. Normal mode is left untouched.
		/// </summary>
		public void Tick()
		{
			if(fail.enabled)
			{
				fail.material.color = new Color(0.5f, 0.5f, 0.5f, 1 - (Time.realtimeSinceStartup - hitTime));
			}
			
			if(glow.enabled)
			{
				glow.material.color = new Color(0.5f, 0.5f, 0.5f, 1 - (Time.realtimeSinceStartup - hitTime));
			}
		}
	}
}
