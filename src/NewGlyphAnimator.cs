/*
 * Runs a swipe-glyph sequence in which glyphs travel a fixed distance and the player must swipe
 * each one's direction in order. NewGlyphSet builds a fail and a normal sprite for each glyph,
 * taking directions from directionQueue and falling back to random ones. ActivateGlyph releases
 * the glyphs one at a time. Each Update moves and recolours the active glyphs, fails any that
 * travel past distanceToTravel unswiped, and judges WaveManager's pending swipe against
 * CurrentGlyph. GlyphGroup reads its thresholds and colours through the static glyphAnimator, so
 * Awake must run before any glyph moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewGlyphAnimator : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake; GlyphGroup.SetOpacity reads its settings through it.
	/// </summary>
	public static NewGlyphAnimator glyphAnimator;
	public WaveManager waveManager;
	
	public Renderer downFail;
	public Renderer downNormal;
	public Renderer upFail;
	public Renderer upNormal;
	public Renderer leftFail;
	public Renderer leftNormal;
	public Renderer rightFail;
	public Renderer rightNormal;
	
	public PlayMakerFSM playmakerEffect;
	public Renderer shieldGlow;
	
	public int glyphsMissed;
	
	private float screenCrossSpeed;
	
	/// <summary>
	/// Returns the next unjudged glyph after lastGlyphSwiped, or null when all glyphs are judged or
	/// that glyph is not yet in play.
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
	/// NewGlyphSet uses these directions before making random picks; entries beyond numGlyphs stay
	/// queued for later sets.
	/// </summary>
	public Queue<int> directionQueue = new Queue<int>();
	/// <summary>
	/// The distance a glyph covers before it counts as missed; it is also the full scale for
	/// SetOpacity's fraction.
	/// </summary>
	public float distanceToTravel = 320;
	
	/// <summary>
	/// Set as the window's share at the end of the trip; Awake turns 0.4 into 0.6, the fraction
	/// after which the glyph is highlighted.
	/// </summary>
	public float perfectWindowPercentage = 0.4f;
	public Color normalColor = new Color(0.5f, 0.5f, 0.5f, 1);
	public Color highlightColor = new Color(1,1,1,1);
	public Color highlightColorFaded = new Color(1,1,1,0);
		
	public int multiGlyphState = -1;
	private int lastGlyphSwiped = -1;
	
	private int activeGlyphs;
	
	public Vector2 glyphCoordinateSize = new Vector2(64, 64);
	
	private float lastRealTime;
	private int pseudoHorizontalRes;
	
	public List<GlyphGroup> glyphGroups;
	

	private void Awake()
	{
		waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		glyphAnimator = this;
		lastRealTime = Time.realtimeSinceStartup;
		pseudoHorizontalRes = Mathf.RoundToInt((float)Screen.width/(float)Screen.height*768);
		glyphGroups = new List<GlyphGroup>();
		// Inverted once here, so the inspector value gives the window size rather than where the
		// window starts.
		perfectWindowPercentage = 1 - perfectWindowPercentage;
	}
	
	private void Update()
	{
		// The real-time delta is taken before the pause check so paused time is not applied as one
		// jump.
		float interval = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	
		if(PauseMenu.paused)
			return;
		
		for(int i = 0; i < activeGlyphs; i++)
		{	
			// There is no multiGlyphState check here, so active glyphs move whenever the game is
			// not paused.
			glyphGroups[i].Translate(interval * screenCrossSpeed);
			glyphGroups[i].Tick();
		}
		
		// Swipes made while no glyph is ready are discarded rather than held for the next glyph.
		if(glyphGroups.Count == 0 || CurrentGlyph == null)
		{
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			return;
		}
		
		for(int k = 0; k < activeGlyphs; k++)
		{
			// A glyph that travels past distanceToTravel with no hit and no earlier failure counts
			// as missed once; outOfBounds stops it from counting again.
			if(glyphGroups[k].distanceTravelled > distanceToTravel)
			{
				if(!(glyphGroups[k].success) && !(glyphGroups[k].outOfBounds))
				{
					StatisticsManager.statisticsManager.ScoreFailed();
					waveManager.SpawnLightningBolt();
					glyphGroups[k].SetDisplayMode(false);
					glyphGroups[k].outOfBounds = true;
					
					lastGlyphSwiped++;
					waveManager.DidntSwipeMultiGlyph();
					
					// Stops counting further misses this frame once the hero's health reaches
					// zero.
					if(waveManager.heroHealth == 0)
						break;
				}
			}
		}
		
		if(waveManager.currentSwipeType == (int)InputManager.SwipeType.None || lastGlyphSwiped == glyphGroups.Count-1 || CurrentGlyph == null)
		{
			return;
		}
		else if(waveManager.currentSwipeType == CurrentGlyph.glyphDirection)
		{	
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			// Kept in tmp because CurrentGlyph points at the next glyph once lastGlyphSwiped
			// advances.
			GlyphGroup tmp = CurrentGlyph;
			waveManager.PerfectSwipe();
			lastGlyphSwiped++;
			tmp.SetDisplayMode(true);
			
			waveManager.SpawnLightningBolt();
			
			playmakerEffect.SendEvent("SwipeFlash");
			SoundsAndEffects.s.audio.PlayOneShot(SoundsAndEffects.s.randomPerfectSwipes[UnityEngine.Random.Range(0, SoundsAndEffects.s.randomPerfectSwipes.Length)]);
		}
		else
		{
			// On a wrong direction the glyph fails, and outOfBounds keeps the distance check from
			// failing it a second time.
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			
			CurrentGlyph.SetDisplayMode(false);
			StatisticsManager.statisticsManager.ScoreFailed();
			
			waveManager.SpawnLightningBolt();
			
			CurrentGlyph.outOfBounds = true;
			
			lastGlyphSwiped++;
			waveManager.MissedMultiGlpyh();
		}
			
		
		if(lastGlyphSwiped == glyphGroups.Count-1)
		{
		}
		
	}
	
	/// <summary>
	/// Destroys all glyph objects and returns to idle; directionQueue keeps its contents.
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
	/// Brings the next glyph into play at this object's origin, or 5555 along local z when the wave
	/// does not display glyphs; it still moves and is judged either way.
	/// </summary>
	public void ActivateGlyph()
	{
		activeGlyphs++;
		
		if(activeGlyphs > glyphGroups.Count)
		{
			return;
		}
		
		glyphGroups[activeGlyphs-1].inPlay = true;
		
		if(glyphGroups[activeGlyphs-1].displayGlyph)
		{
			glyphGroups[activeGlyphs-1].fail.transform.localPosition = Vector3.zero;
			glyphGroups[activeGlyphs-1].normal.transform.localPosition = Vector3.zero;
		}
		else
		{
			glyphGroups[activeGlyphs-1].fail.transform.localPosition = new Vector3(0,0,5555);
			glyphGroups[activeGlyphs-1].normal.transform.localPosition = new Vector3(0,0,5555);
		}
	}
	
	/// <summary>
	/// The speed covers distanceToTravel in the given time, e.g. 320 / 2 s = 160 units per second.
	/// Glyphs start 128 apart past the right half-width, and only the normal sprite is shown.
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
		
		screenCrossSpeed = distanceToTravel / secondsToCrossScreen;
		
		for(int i = 0; i < numGlyphs; i++)
		{
			int rand = 0;
			
			if(directionQueue.Count == 0)
			{
				rand = UnityEngine.Random.Range(0,4);
			}
			else
			{
				rand = directionQueue.Dequeue();
			}
			
			// No glow sprite is made; the constructor ignores its third argument.
			glyphGroups.Add(new GlyphGroup(GetNewRenderer(rand, 0), GetNewRenderer(rand, 1), null, rand));
			
			glyphGroups[glyphGroups.Count-1].fail.transform.parent = transform;
			glyphGroups[glyphGroups.Count-1].normal.transform.parent = transform;
			glyphGroups[glyphGroups.Count-1].fail.transform.localPosition = new Vector3(pseudoHorizontalRes/2 + 64 + (i * 128), 0, 0);
			glyphGroups[glyphGroups.Count-1].normal.transform.localPosition = new Vector3(pseudoHorizontalRes/2 + 64 + (i * 128), 0, 0);

			glyphGroups[glyphGroups.Count-1].normal.enabled = true;
			// Copied from the current wave; ActivateGlyph applies it.
			glyphGroups[glyphGroups.Count-1].displayGlyph = waveManager.CurrentWave.displayGlyph;
		}
		
		multiGlyphState = -2;
		lastGlyphSwiped = -1;
		Debug.Log("resetting glyph swipe");
	
	
	}
	
	/// <summary>
	/// Clones the fail template for type 0 and the normal one for any other type; direction 0 is
	/// up, 1 down, 2 left and anything else right.
	/// </summary>
	private Renderer GetNewRenderer(int dir, int type)
	{
		if(dir == 0)
		{
			if(type == 0)
				return (Instantiate(upFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else
				return (Instantiate(upNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
				
		}
		else if(dir == 1)
		{
			if(type == 0)
				return (Instantiate(downFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else
				return (Instantiate(downNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		else if(dir == 2)
		{
			if(type == 0)
				return (Instantiate(leftFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;

			else
				return (Instantiate(leftNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		else
		{
			if(type == 0)
				return (Instantiate(rightFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			else
				return (Instantiate(rightNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
	}
	
	
	/// <summary>
	/// Holds one glyph's fail and normal sprites and the particles on the normal sprite, along with
	/// its travel distance and hit state.
	/// </summary>
	public class GlyphGroup
	{
		public int  		 glyphDirection;
		
		public Renderer 	 fail;
		public Renderer 	 normal;
		public GlyphParticles particles;
		
		
		/// <summary>
		/// Stays zero until SetDisplayMode runs; SetOpacity treats zero as not yet hit.
		/// </summary>
		private float       hitTime;
		
		public bool 		 inPlay;
		public bool 		 success;
		public bool 		 outOfBounds;
		
		public float distanceTravelled;
		
		public bool displayGlyph;

			
		public GlyphGroup(Renderer f, Renderer n, Renderer g, int dir)
		{
			fail = f;
			normal = n;
			glyphDirection = dir;
			particles = normal.GetComponent<GlyphParticles>();
		}
		
		/// <summary>
		/// Moves both sprites along local y for directions 0 and 1, or local x for 2 and 3, then
		/// adds the distance to distanceTravelled and recolours.
		/// </summary>
		public void Translate(float distance)
		{
			Vector3 translateBy = Vector3.zero;
			
			if(glyphDirection == 0) translateBy.y = distance;
			if(glyphDirection == 1) translateBy.y = -distance;
			if(glyphDirection == 2) translateBy.x = -distance;
			if(glyphDirection == 3) translateBy.x = distance;
			
			fail.transform.Translate(translateBy);
			normal.transform.Translate(translateBy);
			
			distanceTravelled+=distance;
			SetOpacity();
		}
		
		public void DestroyMeshes()
		{
			GameObject.Destroy(fail.gameObject);
			GameObject.Destroy(normal.gameObject);
		}
		
		public void SetOpacity()
		{
			// For example, 240 of 320 gives 0.75.
			float percentageClosed = distanceTravelled / NewGlyphAnimator.glyphAnimator.distanceToTravel;
			
			Color newColor = NewGlyphAnimator.glyphAnimator.normalColor;
			
			if(hitTime == 0)   // You Haven't Hit it yet
			{
				// Inside the window, 0.6 to 0.95 with the defaults, the colour is fully
				// highlighted (Lerp at 1) and the burst particles turn on. A value of exactly 0.95
				// matches neither branch.
				if(percentageClosed > NewGlyphAnimator.glyphAnimator.perfectWindowPercentage && percentageClosed < 0.95f)
				{
					newColor = Color.Lerp(NewGlyphAnimator.glyphAnimator.normalColor, NewGlyphAnimator.glyphAnimator.highlightColor, 1.0f);
					particles.burst.enabled = true;
				}
				else if(percentageClosed > 0.95f)
				{
					particles.burst.enabled = true;
					// Past 0.95 the highlight fades over the last 5 percent; (0.975 - 0.95) * 20 =
					// 0.5 is halfway.
					newColor = Color.Lerp(NewGlyphAnimator.glyphAnimator.highlightColor, NewGlyphAnimator.glyphAnimator.highlightColorFaded, (percentageClosed - 0.95f) * 20);
				}
				
				// The shield glow tint follows the same colour, which is normalColor before the
				// window.
				if(NewGlyphAnimator.glyphAnimator.shieldGlow && NewGlyphAnimator.glyphAnimator.shieldGlow.enabled)
				{
					NewGlyphAnimator.glyphAnimator.shieldGlow.material.SetColor("_TintColor", newColor);
				}
			}
			else  // I've Hit it.. so fade it out over time
			{
				// After a hit the highlight fades over one second; Lerp clamps t, so alpha reaches
				// 0 and the normal sprite is hidden.
				newColor = Color.Lerp(NewGlyphAnimator.glyphAnimator.highlightColor, NewGlyphAnimator.glyphAnimator.highlightColorFaded, Time.realtimeSinceStartup - hitTime);		
				if(newColor.a == 0)
				{
					normal.enabled = false;
				}
			}
		}
		
		/// <summary>
		/// true marks success and keeps the normal sprite, and false shows the fail sprite. Both
		/// stamp hitTime, which switches SetOpacity to its fade branch, and both stop the burst
		/// emitter.
		/// </summary>
		public void SetDisplayMode(bool normalMode)
		{
			fail.enabled = false;
			normal.enabled = false;
			success = normalMode;
			
			if(normalMode)// Successful Glyph
			{
				normal.enabled = true;
				particles.burst.particleEmitter.emit = false;
			}
			else
			{
				fail.enabled = true;
			}
			
			hitTime = Time.realtimeSinceStartup;
			particles.burst.particleEmitter.emit = false;
		}
		
		/// <summary>
		/// Fades the fail sprite's alpha over one second from hitTime, and fades a successful
		/// glyph's normal sprite the same way in white.
		/// </summary>
		public void Tick()
		{
			if(fail.enabled)
			{
				fail.material.color = new Color(0.5f, 0.5f, 0.5f, 1 - (Time.realtimeSinceStartup - hitTime));
			}
			
			if(success)
			{
				normal.material.color = new Color(1, 1, 1, 1- (Time.realtimeSinceStartup - hitTime));
			}
			
			if(fail.material.color.a == 0)
			{
				fail.enabled = false;
			}
		}
	}
}
