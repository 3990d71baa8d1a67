/*
 * Shows one of four directional glyphs, slides it outward over a set time, and flashes a glow or
 * fail sprite that fades out over one second. Initialize must run first: it hides every renderer,
 * resets positions, picks the direction and shows that direction's normal and glow sprites. Update
 * moves the current direction's three sprites each frame using real time. Success and Fail switch
 * to a flash state whose alpha Update lowers from 1 to 0 using game time. FadeGlow lets a caller
 * dim the idle glow, and does nothing while a flash runs.
 */
using UnityEngine;

public class GlyphAnimator : MonoBehaviour {
	/// <summary>
	/// Set in Awake to whichever instance woke last, giving other code one shared access point.
	/// </summary>
	public static GlyphAnimator glyphAnimator;
	/// <summary>
	/// Each direction has a fail, normal and glow renderer; all three are moved together, and the
	/// state decides which of them are visible.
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
	/// <summary>
	/// Local units the sprites travel over totalMovementTime seconds, so their speed is this
	/// divided by that time.
	/// </summary>
	public float maximumMoveDistance = 300f;
	float lastBlinkTime;
	public enum GlyphDirection {
		Up,Down,Left,Right
	}
	
	GlyphDirection currentDir;
	int idleSuccessFail=0;	//0 in idle, 1 in success, 2 in failure
	/// <summary>
	/// Time.time at the last Success or Fail call; the fade runs for one second from here.
	/// </summary>
	float successFailTime=0;
	
	/// <summary>
	/// Movement runs only while this is above zero, and nothing here lowers it, so the glyph keeps
	/// moving at the same speed until Initialize sets a new value.
	/// </summary>
	float totalMovementTime=0;
	/// <summary>
	/// Real time of the previous Update, so movement ignores Time.timeScale and continues while the
	/// game is slowed.
	/// </summary>
	float lastRealTime;
	void Awake(){
		glyphAnimator=this;
		// Seeding here keeps the first frame's dT small instead of the whole time since startup.
		lastRealTime=Time.realtimeSinceStartup;
	}
	
	
	/// <summary>
	/// A fade of zero or less hides the glow instead of drawing it transparent, and later positive
	/// values only change its colour, so it stays hidden until Initialize or Success enables it
	/// again.
	/// </summary>
	public void FadeGlow(float fade){
		if (idleSuccessFail!=0) {
			return;
		}
		
		if(currentDir==GlyphDirection.Down){
			if(fade<=0) downGlow.enabled=false;
			else downGlow.material.color=new Color(0.5f,0.5f,0.5f,fade);
		}
		else if(currentDir==GlyphDirection.Up){
			if(fade<=0) upGlow.enabled=false;
			else upGlow.material.color=new Color(0.5f,0.5f,0.5f,fade);
		}
		else if(currentDir==GlyphDirection.Left){
			if(fade<=0) leftGlow.enabled=false;
			else leftGlow.material.color=new Color(0.5f,0.5f,0.5f,fade);
		}
		else{
			if(fade<=0) rightGlow.enabled=false;
			else rightGlow.material.color=new Color(0.5f,0.5f,0.5f,fade);
		}
	}
	
	public void Blink(float blinkRate){
	}
	
	/// <summary>
	/// Hiding everything first, the normal sprite included, leaves only the current direction's
	/// glow at full alpha for Update to fade.
	/// </summary>
	public void Success(){
		successFailTime=Time.time;
		idleSuccessFail=1;
		DisableAll();
		if(currentDir==GlyphDirection.Down){
			downGlow.enabled=true;
			downGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else if(currentDir==GlyphDirection.Up){
			upGlow.enabled=true;
			upGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else if(currentDir==GlyphDirection.Left){
			leftGlow.enabled=true;
			leftGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else{
			rightGlow.enabled=true;
			rightGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
	}
	
	/// <summary>
	/// Same sequence as Success, but the fail sprite is shown and state 2 makes Update fade that
	/// sprite.
	/// </summary>
	public void Fail(){
		successFailTime=Time.time;
		idleSuccessFail=2;
		DisableAll();
		if(currentDir==GlyphDirection.Down){
			downFail.enabled=true;
			downFail.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else if(currentDir==GlyphDirection.Up){
			upFail.enabled=true;
			upFail.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else if(currentDir==GlyphDirection.Left){
			leftFail.enabled=true;
			leftFail.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else{
			rightFail.enabled=true;
			rightFail.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
	}
	
	void Update () {
		float dT=Time.realtimeSinceStartup-lastRealTime;
		lastRealTime=Time.realtimeSinceStartup;
		// Example: with maximumMoveDistance 300 and t of 2, a 0.016 s frame moves the sprites
		// 300/2*0.016 = 2.4 units.
		if(totalMovementTime>0){
			if(currentDir==GlyphDirection.Left)
				TranslateLeft(dT);
			if(currentDir==GlyphDirection.Right)
				TranslateRight(dT);
			if(currentDir==GlyphDirection.Down)
				TranslateDown(dT);
			if(currentDir==GlyphDirection.Up)
				TranslateUp(dT);
		}
		
		
		// Movement above has already run; only the fade step is skipped while idle or while the
		// pause menu reports paused.
		if(idleSuccessFail==0 || PauseMenu.paused)
			return;
		
		
		// Alpha falls linearly from 1 to 0 over one second of game time; 0.25 s after Success
		// gives 0.75, and anything past 1 s clamps to 0.
		float fad=Mathf.Clamp(1-(Time.time-successFailTime),0,1);
		// At zero the flash ends and every renderer is hidden, so the glyph vanishes rather than
		// returning to its normal sprite; the branches below then see state 0 and are skipped.
		if(fad==0){
			idleSuccessFail=0;
			DisableAll();
		}
		if(idleSuccessFail==1){ //success
			if(currentDir==GlyphDirection.Down){
				downGlow.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
			else if(currentDir==GlyphDirection.Up){
				upGlow.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
			else if(currentDir==GlyphDirection.Left){
				leftGlow.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
			else{
				rightGlow.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
		}
		if(idleSuccessFail==2){ //fail
			if(currentDir==GlyphDirection.Down){
				downFail.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
			else if(currentDir==GlyphDirection.Up){
				upFail.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
			else if(currentDir==GlyphDirection.Left){
				leftFail.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
			else{
				rightFail.material.color=new Color(0.5f,0.5f,0.5f,fad);
			}
		}
	}
	
	/// <summary>
	/// DisableAll and ReturnAllToRoot clear the previous glyph's visibility and offset before this
	/// direction's normal and glow sprites are shown at full alpha.
	/// </summary>
	public void Initialize(GlyphDirection dir,float t){
		DisableAll();
		currentDir=dir;
		totalMovementTime=t;
		ReturnAllToRoot();
		if(currentDir==GlyphDirection.Down){
			downNormal.enabled=true;
			downGlow.enabled=true;
			downGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else if(currentDir==GlyphDirection.Up){
			upNormal.enabled=true;
			upGlow.enabled=true;
			upGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else if(currentDir==GlyphDirection.Left){
			leftNormal.enabled=true;
			leftGlow.enabled=true;
			leftGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
		else{
			rightNormal.enabled=true;
			rightGlow.enabled=true;
			rightGlow.material.color=new Color(0.5f,0.5f,0.5f,1);
		}
	}
	
	public void DisableAll(){
		downFail.enabled=false;
		downNormal.enabled=false;
		downGlow.enabled=false;
		
		upFail.enabled=false;
		upNormal.enabled=false;
		upGlow.enabled=false;
		
		leftFail.enabled=false;
		leftNormal.enabled=false;
		leftGlow.enabled=false;
		
		rightFail.enabled=false;
		rightNormal.enabled=false;
		rightGlow.enabled=false;
	}
	
	/// <summary>
	/// Puts all twelve sprites back at their parent's origin so the next movement starts from the
	/// centre.
	/// </summary>
	public void ReturnAllToRoot(){
		downFail.transform.localPosition=Vector3.zero;
		downNormal.transform.localPosition=Vector3.zero;
		downGlow.transform.localPosition=Vector3.zero;
		
		upFail.transform.localPosition=Vector3.zero;
		upNormal.transform.localPosition=Vector3.zero;
		upGlow.transform.localPosition=Vector3.zero;
		
		leftFail.transform.localPosition=Vector3.zero;
		leftNormal.transform.localPosition=Vector3.zero;
		leftGlow.transform.localPosition=Vector3.zero;
		
		rightFail.transform.localPosition=Vector3.zero;
		rightNormal.transform.localPosition=Vector3.zero;
		rightGlow.transform.localPosition=Vector3.zero;
	}
	
	/// <summary>
	/// Translate moves along each sprite's own local axes by default, so "left" is minus X in that
	/// sprite's rotation; the step is dT times maximumMoveDistance/totalMovementTime, and Update
	/// calls this only when that time is above zero.
	/// </summary>
	public void TranslateLeft(float dT){
		leftFail.transform.Translate(new Vector3(-dT*(maximumMoveDistance/totalMovementTime),0,0));
		leftNormal.transform.Translate(new Vector3(-dT*(maximumMoveDistance/totalMovementTime),0,0));
		leftGlow.transform.Translate(new Vector3(-dT*(maximumMoveDistance/totalMovementTime),0,0));
	}
	
	public void TranslateRight(float dT){
		rightFail.transform.Translate(new Vector3(dT*(maximumMoveDistance/totalMovementTime),0,0));
		rightNormal.transform.Translate(new Vector3(dT*(maximumMoveDistance/totalMovementTime),0,0));
		rightGlow.transform.Translate(new Vector3(dT*(maximumMoveDistance/totalMovementTime),0,0));
	}
	
	public void TranslateDown(float dT){
		downFail.transform.Translate(new Vector3(0,-dT*(maximumMoveDistance/totalMovementTime),0));
		downNormal.transform.Translate(new Vector3(0,-dT*(maximumMoveDistance/totalMovementTime),0));
		downGlow.transform.Translate(new Vector3(0,-dT*(maximumMoveDistance/totalMovementTime),0));
	}
	
	public void TranslateUp(float dT){
		upFail.transform.Translate(new Vector3(0,dT*(maximumMoveDistance/totalMovementTime),0));
		upNormal.transform.Translate(new Vector3(0,dT*(maximumMoveDistance/totalMovementTime),0));
		upGlow.transform.Translate(new Vector3(0,dT*(maximumMoveDistance/totalMovementTime),0));
	}
}
