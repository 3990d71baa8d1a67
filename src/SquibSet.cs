/*
 * Controls a group of particle emitters as one set. Awake records each emitter's animator colour
 * ramp and hides every emitter. The emit methods show the emitters and either fire one burst or
 * turn on continuous emission. SetOpacity rebuilds each ramp by scaling its alpha from the
 * recorded defaults, matching stored ramps to emitters by index.
 */
using UnityEngine;

public class SquibSet : MonoBehaviour {
	
	public ParticleEmitter[] emitters;
	
	/// <summary>
	/// Keeps the original ramps in emitter order, so SetOpacity always scales from the starting
	/// alpha rather than from an already faded one.
	/// </summary>
	private System.Collections.Generic.List<Color[]> emitterDefaultColors;
	
	void Awake () {
		emitterDefaultColors = new System.Collections.Generic.List<Color[]>();
		foreach(ParticleEmitter e in emitters) {
			emitterDefaultColors.Add ( e.GetComponent<ParticleAnimator>().colorAnimation );
		}
		// Every emitter stays inactive until an emit call turns it on.
		foreach(ParticleEmitter e in emitters) e.gameObject.active = false;
	}
	
	public void EmitAll (bool oneShot) {
		// Does nothing on low-end devices. EmitAllAnyDevice runs the same loop without this check.
		if (SaveState.isLowEndDevice) return;
		
		foreach(ParticleEmitter e in emitters) {
			e.gameObject.active = true;
			if (oneShot) e.Emit ();
			else e.emit = true;
		}
	}
	
	public void EmitAllAnyDevice (bool oneShot) {
		foreach(ParticleEmitter e in emitters) {
			e.gameObject.active = true;
			if (oneShot) e.Emit ();
			else e.emit = true;
		}
	}
	
	public void StopAll () {
		foreach(ParticleEmitter e in emitters) {
			e.emit = false;
		}
	}
	
	public void DisableAll () {
		foreach(ParticleEmitter e in emitters) {
			e.gameObject.active = false;
		}
	}
	
	public void SetOpacity (float opacity) {
		// Runs only on every 30th frame, so calls on other frames are ignored and a fade advances
		// in steps.
		if (Time.frameCount % 30 != 0) return;
		
		Color[] newColorSet;
		
		for (int i = 0; i < emitters.Length; i++) {
			
			newColorSet = new Color[5];
			// Each of the five ramp entries keeps its colour, and its alpha is lerped from zero to
			// the stored alpha. For example, opacity 0.5 on an entry with alpha 0.8 gives 0.4.
			// Each stored ramp must have at least five entries.
			newColorSet[0] =
				Color.Lerp(
					new Color(
						emitterDefaultColors[i][0].r,
						emitterDefaultColors[i][0].g,
						emitterDefaultColors[i][0].b,
						0
					),
					new Color(
						emitterDefaultColors[i][0].r,
						emitterDefaultColors[i][0].g,
						emitterDefaultColors[i][0].b,
						emitterDefaultColors[i][0].a
					),
					opacity
				);
			newColorSet[1] =
				Color.Lerp(
					new Color(
						emitterDefaultColors[i][1].r,
						emitterDefaultColors[i][1].g,
						emitterDefaultColors[i][1].b,
						0
					),
					new Color(
						emitterDefaultColors[i][1].r,
						emitterDefaultColors[i][1].g,
						emitterDefaultColors[i][1].b,
						emitterDefaultColors[i][1].a
					),
					opacity
				);
			newColorSet[2] =
				Color.Lerp(
					new Color(
						emitterDefaultColors[i][2].r,
						emitterDefaultColors[i][2].g,
						emitterDefaultColors[i][2].b,
						0
					),
					new Color(
						emitterDefaultColors[i][2].r,
						emitterDefaultColors[i][2].g,
						emitterDefaultColors[i][2].b,
						emitterDefaultColors[i][2].a
					),
					opacity
				);
			newColorSet[3] =
				Color.Lerp(
					new Color(
						emitterDefaultColors[i][3].r,
						emitterDefaultColors[i][3].g,
						emitterDefaultColors[i][3].b,
						0
					),
					new Color(
						emitterDefaultColors[i][3].r,
						emitterDefaultColors[i][3].g,
						emitterDefaultColors[i][3].b,
						emitterDefaultColors[i][3].a
					),
					opacity
				);
			newColorSet[4] =
				Color.Lerp(
					new Color(
						emitterDefaultColors[i][4].r,
						emitterDefaultColors[i][4].g,
						emitterDefaultColors[i][4].b,
						0
					),
					new Color(
						emitterDefaultColors[i][4].r,
						emitterDefaultColors[i][4].g,
						emitterDefaultColors[i][4].b,
						emitterDefaultColors[i][4].a
					),
					opacity
				);
		
			// A fresh array is assigned each time, so the stored default arrays are never written
			// to.
			emitters[i].GetComponent<ParticleAnimator>().colorAnimation = newColorSet;
		}
	}
}
