/*
 * Describes one piece of equipment: display and placement settings, cost, health bonus, and a
 * durability from 0 to 100 that sets a Good, Damaged or Broken state. Battles lower durability
 * through DamageEquipment, which also stores the value through SaveState; GetRepairCost reads the
 * stored state and RepairEquipment restores full durability. Awake caches the rage and aura glow
 * emitters and their default gradients, which SetGlowOpacity fades by opacity.
 */
using UnityEngine;

public class EquipmentPiece : MonoBehaviour {
	public enum EquipmentType {
		Sword,
		Axe,
		Armor,
		Helm,
		Shoulder,
		Shield,
	}
	
	public EquipmentType type;
	
	public float scaleInSelectScreen;
	public Vector3 rotationInSelectScreen;
	
	public Vector3 localPositionOnModel;
	public Vector3 localEulerAnglesOnModel;
	public Vector3 localScaleOnModel = Vector3.one;
	
	public string friendlyName;
	public string flavorText;
	public int goldCost;
	public int healthBonus;
	public int gemSlots;
	/// <summary>
	/// Percent of full durability: 100 after repair, 50 or below counts as Damaged, 0 as Broken.
	/// </summary>
	public int currentDurability;
	public enum DurabilityState {
		Good,
        Damaged,
		Broken,
	}
	/// <summary>
	/// Starts as Good; only EquipmentState, DamageEquipment and RepairEquipment change it, and
	/// GetRepairCost reads it without recomputing.
	/// </summary>
	private DurabilityState durabilityState;
	public int damagePerBattle;

	// rage glow below
	public ParticleEmitter rageGlow;
	public ParticleEmitter AuraGlow;
	/// <summary>
	/// Default gradients copied in Awake, used by SetGlowOpacity as the full-opacity targets for
	/// the rage and aura glow.
	/// </summary>
	private Color[] emitterDefaultColors;
	private Color[] emitterDefaultColors1;

    /// <summary>
    /// When a child with the glow name exists, its emitter replaces whatever was assigned, and its
    /// animator's colors become the defaults.
    /// </summary>
    void Awake() {
		Transform rageGlowSystem = transform.FindChild("RageGlow");
		Transform AuraGlowSystem = transform.FindChild("AuraGlow");
		
		if (rageGlowSystem) {
			rageGlow = rageGlowSystem.particleEmitter;
			emitterDefaultColors = rageGlow.GetComponent<ParticleAnimator>().colorAnimation;
		}
		
		if ((AuraGlowSystem)) {
			AuraGlow = AuraGlowSystem.particleEmitter;
			emitterDefaultColors1 = AuraGlow.GetComponent<ParticleAnimator>().colorAnimation;
		}
	}
	
	/// <summary>
	/// Recomputes from durability: e.g. 30 gives Damaged and 0 Broken, but above 50 the stored
	/// state is returned unchanged, since nothing here sets Good.
	/// </summary>
	public EquipmentPiece.DurabilityState  EquipmentState() {
		float durabilityPercent = (float)currentDurability/100f;
		if (durabilityPercent<=0.5f && durabilityPercent>0) {
			durabilityState= EquipmentPiece.DurabilityState.Damaged;
		} else if (durabilityPercent<=0) {
			durabilityState= EquipmentPiece.DurabilityState.Broken;
		}
		return durabilityState;
	}
	
	public void RepairEquipment() {
		currentDurability = 100;
		durabilityState = EquipmentPiece.DurabilityState.Good;
	}
	
	/// <summary>
	/// Cost is a share of goldCost rounded half up: Damaged pays 20 percent, Broken 70 percent,
	/// Good nothing. E.g. goldCost 50 gives 10 when damaged (10.5 truncates to 10) and 35 when
	/// broken.
	/// </summary>
	public int GetRepairCost() {
		int repairCost = 0;
		if (durabilityState == EquipmentPiece.DurabilityState.Damaged) {
			repairCost = (int)(goldCost*0.2f+0.5f);
		} else if (durabilityState == EquipmentPiece.DurabilityState.Broken) {
			repairCost = (int)(goldCost*0.7f+0.5f);
		}
		return repairCost;
	}
	
	/// <summary>
	/// Wear applies only while durability is above 0 and at most 100, so a broken piece is left
	/// alone. E.g. 60 with damagePerBattle 15 becomes 45 and Damaged; 10 with 15 clamps to 0 and
	/// Broken. The value is saved under this object's name.
	/// </summary>
	public void DamageEquipment() {
		if (currentDurability>0 && currentDurability<=100) {
			currentDurability -= damagePerBattle;
			if (currentDurability<=0) {
				currentDurability = 0;
			}
			float durabilityPercent = (float)currentDurability/100f;
			if (durabilityPercent<=0.5f && durabilityPercent>0f) {
				durabilityState= EquipmentPiece.DurabilityState.Damaged;
			} else if (durabilityPercent<=0) {
				durabilityState= EquipmentPiece.DurabilityState.Broken;
			}
			SaveState.UpdateInventoryDurability(name, currentDurability, false);
		}
	}

	/// <summary>
	/// Both glows switch together; a missing emitter is skipped.
	/// </summary>
	public void RageGlow(bool glow) {
		if (rageGlow) {
			rageGlow.emit = glow;
		}
		if (AuraGlow) {
			AuraGlow.emit = glow;
		}
	}

	// set rage glow opacity
	public void SetGlowOpacity(float opacity) {
		// Calls on other frames do nothing. Each of the five colors keeps its default RGB and
		// takes an alpha lerped from 0 to its default alpha, with opacity clamped to 0..1 by
		// Color.Lerp; e.g. opacity 0.5 with default alpha 0.8 gives 0.4. The default arrays need
		// at least five entries.
		if (Time.frameCount%30==0) {
			if (rageGlow) {
				Color[] gradient = new Color[5];
				gradient[0] = Color.Lerp(new Color(emitterDefaultColors[0].r, emitterDefaultColors[0].g, emitterDefaultColors[0].b, 0.0f), new Color(emitterDefaultColors[0].r, emitterDefaultColors[0].g, emitterDefaultColors[0].b, emitterDefaultColors[0].a), opacity);
				gradient[1] = Color.Lerp(new Color(emitterDefaultColors[1].r, emitterDefaultColors[1].g, emitterDefaultColors[1].b, 0.0f), new Color(emitterDefaultColors[1].r, emitterDefaultColors[1].g, emitterDefaultColors[1].b, emitterDefaultColors[1].a), opacity);
				gradient[2] = Color.Lerp(new Color(emitterDefaultColors[2].r, emitterDefaultColors[2].g, emitterDefaultColors[2].b, 0.0f), new Color(emitterDefaultColors[2].r, emitterDefaultColors[2].g, emitterDefaultColors[2].b, emitterDefaultColors[2].a), opacity);
				gradient[3] = Color.Lerp(new Color(emitterDefaultColors[3].r, emitterDefaultColors[3].g, emitterDefaultColors[3].b, 0.0f), new Color(emitterDefaultColors[3].r, emitterDefaultColors[3].g, emitterDefaultColors[3].b, emitterDefaultColors[3].a), opacity);
				gradient[4] = Color.Lerp(new Color(emitterDefaultColors[4].r, emitterDefaultColors[4].g, emitterDefaultColors[4].b, 0.0f), new Color(emitterDefaultColors[4].r, emitterDefaultColors[4].g, emitterDefaultColors[4].b, emitterDefaultColors[4].a), opacity);
				rageGlow.GetComponent<ParticleAnimator>().colorAnimation = gradient;
			}
			
			if (AuraGlow) {
				Color[] gradient = new Color[5];
				gradient[0] = Color.Lerp(new Color(emitterDefaultColors1[0].r, emitterDefaultColors1[0].g, emitterDefaultColors1[0].b, 0.0f), new Color(emitterDefaultColors1[0].r, emitterDefaultColors1[0].g, emitterDefaultColors1[0].b, emitterDefaultColors1[0].a), opacity);
				gradient[1] = Color.Lerp(new Color(emitterDefaultColors1[1].r, emitterDefaultColors1[1].g, emitterDefaultColors1[1].b, 0.0f), new Color(emitterDefaultColors1[1].r, emitterDefaultColors1[1].g, emitterDefaultColors1[1].b, emitterDefaultColors1[1].a), opacity);
				gradient[2] = Color.Lerp(new Color(emitterDefaultColors1[2].r, emitterDefaultColors1[2].g, emitterDefaultColors1[2].b, 0.0f), new Color(emitterDefaultColors1[2].r, emitterDefaultColors1[2].g, emitterDefaultColors1[2].b, emitterDefaultColors1[2].a), opacity);
				gradient[3] = Color.Lerp(new Color(emitterDefaultColors1[3].r, emitterDefaultColors1[3].g, emitterDefaultColors1[3].b, 0.0f), new Color(emitterDefaultColors1[3].r, emitterDefaultColors1[3].g, emitterDefaultColors1[3].b, emitterDefaultColors1[3].a), opacity);
				gradient[4] = Color.Lerp(new Color(emitterDefaultColors1[4].r, emitterDefaultColors1[4].g, emitterDefaultColors1[4].b, 0.0f), new Color(emitterDefaultColors1[4].r, emitterDefaultColors1[4].g, emitterDefaultColors1[4].b, emitterDefaultColors1[4].a), opacity);
				AuraGlow.GetComponent<ParticleAnimator>().colorAnimation = gradient;
			}
		}
	}
}
