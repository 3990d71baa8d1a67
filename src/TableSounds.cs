/*
 * Holds the audio clips for the table and equipment screens. The static s field points to the most
 * recently awakened instance, so other code can reach these clips without a reference. The class
 * has no playback logic; callers pick the clips and play them.
 */
using UnityEngine;

public class TableSounds : MonoBehaviour {
	
	public static TableSounds s;
	
	public AudioClip tapPurse;
	
	public AudioClip openBook;
	public AudioClip closeBook;
	
	public AudioClip equipmentTapWeaponPage;
	public AudioClip equipmentTapArmorPage;
	public AudioClip equipmentTapHelmPage;
	public AudioClip equipmentTapShieldPage;
	public AudioClip equipmentTapGoldPage;
	public AudioClip equipmentTapItemEquip;
	public AudioClip equipmentTapItemPopup;
	public AudioClip equipmentBuyButton;	
	public AudioClip equipmentBackButton;
	public AudioClip equipmentChangePage;
	public AudioClip equipmentBuyGold;
	public AudioClip equipmentCapeColor;
	public AudioClip equipmentNotEnoughGold;
	
	public AudioClip cantGoThere;
	public AudioClip mapReveal;
	
	public AudioClip[] equipSword;
	public AudioClip[] equipShield;
	public AudioClip[] equipArmorHelm;
	
	void Awake () {
		s = this;
	}
}
