/*
 * A debug screen for load testing, drawn with immediate-mode GUI while sliders are on. Each slider
 * chooses how many objects in a group are active. Other controls toggle bloom and a blood rage
 * object, pick a camera pose and cross-fade the player to a chosen clip. Awake collects the clip
 * names and hides every group. Slider values live in fields so they persist between GUI calls.
 */
using UnityEngine;

public class StressTestScreen : MonoBehaviour {
	
	public GUISkin skin;
	
	public bool slidersOn = false;
	
	public GameObject[] badBros;
	private float tempBros = 0;
	
	public GameObject[] particles;
	private float tempParticles = 0;
	
	public GameObject[] propsTransparent;
	private float tempPropsT = 0;
	
	public GameObject[] propsOpaque;
	private float tempPropsO = 0;
	
	public Transform camera3D;
	public Transform[] cameraAngles;
	private float tempAngle = 0;
	
	private float currentAnimation = 0;
	private int currentAnimationI = 0;
	
	public Animation playerAnims;
	private string[] animNames;
	
	public MobileBloom bloom;
	
	public GameObject bloodRage;
	private bool bloodRageActive = false;
	
	public void Awake () {
		// Sized by the clip count and filled by iterating the animation's states. The CurAnim
		// slider indexes this array up to GetClipCount() - 1.
		animNames = new string[playerAnims.GetClipCount()];
		int animCount = 0;
		foreach (AnimationState _state in playerAnims) {
			animNames[animCount] = _state.name;
			animCount++;
		}

		// Enemies start at zero, but the other slider values start at their group sizes even
		// though everything is hidden below. Those groups therefore appear in full the first time
		// the sliders are drawn.
		tempBros = 0;
		tempParticles = particles.Length;
		tempPropsT = propsTransparent.Length;
		tempPropsO = propsOpaque.Length;
		
		foreach (GameObject g in badBros) g.SetActiveRecursively(false);
		foreach (GameObject g in particles) g.SetActiveRecursively(false);
		foreach (GameObject g in propsTransparent) g.SetActiveRecursively(false);
		foreach (GameObject g in propsOpaque) g.SetActiveRecursively(false);
	}
	
	public void ToggleSliders () {
		slidersOn = !slidersOn;
	}
	
	private void OnGUI () {
		
		if (GUI.skin != skin) GUI.skin = skin;
		
		if (slidersOn) {
			
			GUI.Label (new Rect(0,30,60,20), "Enemies");
			tempBros = GUI.HorizontalSlider(new Rect(60,30,400,20), tempBros, 0, badBros.Length);
			// Rounding turns the slider into a count. A value of 2.6 activates the first three
			// enemies and hides the rest.
			int tempBrosRounded = Mathf.RoundToInt(tempBros);
			
			// Runs on every GUI call while the sliders are on, so activation is reapplied each
			// time, not only when the value changes.
			for (int i = 0; i < badBros.Length; i++) {
				if (i < tempBrosRounded) badBros[i].SetActiveRecursively(true);
				else badBros[i].SetActiveRecursively(false);
			}
			
			GUI.Label (new Rect(0,70,60,20), "Particles");
			tempParticles = GUI.HorizontalSlider(new Rect(60,70,400,20), tempParticles, 0, particles.Length);
			int tempParticlesRounded = Mathf.RoundToInt(tempParticles);
			
			for (int i = 0; i < particles.Length; i++) {
				if (i < tempParticlesRounded) particles[i].SetActiveRecursively(true);
				else particles[i].SetActiveRecursively(false);
			}
			
			GUI.Label (new Rect(0,110,60,20), "PropsT");
			tempPropsT = GUI.HorizontalSlider(new Rect(60,110,400,20), tempPropsT, 0, propsTransparent.Length);
			int tempPropsRounded = Mathf.RoundToInt(tempPropsT);
			
			for (int i = 0; i < propsTransparent.Length; i++) {
				if (i < tempPropsRounded) propsTransparent[i].SetActiveRecursively(true);
				else propsTransparent[i].SetActiveRecursively(false);
			}
			
			GUI.Label (new Rect(0,150,60,20), "PropsO");
			tempPropsO = GUI.HorizontalSlider(new Rect(60,150,400,20), tempPropsO, 0, propsOpaque.Length);
			tempPropsRounded = Mathf.RoundToInt(tempPropsO);
			
			for (int i = 0; i < propsOpaque.Length; i++) {
				if (i < tempPropsRounded) propsOpaque[i].SetActiveRecursively(true);
				else propsOpaque[i].SetActiveRecursively(false);
			}
			
			GUI.Label (new Rect(0,190,60,20), "Bloom");
			
			bool newBloom = GUI.Toggle (new Rect(60,190,40,40), bloom.enabled, string.Empty);
			bloom.enabled = newBloom;
			
			GUI.Label (new Rect(0,230,60,20), "CamAngle");
			// The maximum is length - 1, so the rounded value is always a valid index into
			// cameraAngles.
			tempAngle = GUI.HorizontalSlider(new Rect(60,230,400,20), tempAngle, 0, cameraAngles.Length-1);
			tempPropsRounded = Mathf.RoundToInt(tempAngle);
			camera3D.position = cameraAngles[tempPropsRounded].position;
			camera3D.rotation = cameraAngles[tempPropsRounded].rotation;
			
			GUI.Label (new Rect(0,270,60,20), "CurAnim");
			currentAnimation = GUI.HorizontalSlider(new Rect(60,270,400,20), currentAnimation, 0, playerAnims.GetClipCount()-1);
			currentAnimationI = Mathf.RoundToInt(currentAnimation);
			GUI.Label (new Rect(460,270,200,20), animNames[currentAnimationI]);
			playerAnims.CrossFade(animNames[currentAnimationI]);
			
			GUI.Label (new Rect(0,310,60,20), "B. Rage");
			
			bool newRage = GUI.Toggle (new Rect(60,310,40,40), bloodRageActive, string.Empty);
			bloodRageActive = newRage;
			bloodRage.SetActiveRecursively(bloodRageActive);
			// The camera stops drawing its background while blood rage is on and draws it again
			// when it is off.
			bloom.GetComponent<MainSceneCamera>().drawBackground = !bloodRageActive;
		}
	}
}
