/*
 * Plays a looping, hand-animated demo of four swipes (up, left, down, right), showing each swipe
 * arrow and shield while a finger sprite travels along it. The demo is timed from real elapsed
 * time rather than game time. Once the first down swipe has played, a flashing tap-to-continue
 * prompt appears. A background tap then ends the tutorial: it restores the time scale and destroys
 * this object, and marks the tutorial as seen only if the skull background is showing.
 */
using UnityEngine;
using System.Collections;

public class SwipeTutorial : MonoBehaviour {

	public Transform finger;
	public Renderer swipeUp;
	public Renderer swipeDown;
	public Renderer swipeLeft;
	public Renderer swipeRight;

	public Renderer shieldUp;
	public Renderer shieldDown;
	public Renderer shieldLeft;
	public Renderer shieldRight;
	public Renderer skullBackground;

	private bool canContinue;
	public Renderer tapToContinue;

	//for unity time independent animation
	private float lastRealTime;
	private float dT;

    public float fingerSpeed = 45.0f;
	private bool tappedBackground;
  
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(Tutorial());
		lastRealTime = Time.realtimeSinceStartup;
		// Registers this script as the target whose methods the UIButton3D component invokes.
		GetComponent<UIButton3D>().scriptWithMethodToInvoke = this;
	}

	void TappedBackground()
	{
		tappedBackground = true;
	}

	void TappedSkull()
	{
		skullBackground.enabled = !skullBackground.enabled;
	}

	void Update()
	{
		dT = Time.realtimeSinceStartup - lastRealTime;

		if (dT == 0)
		{
			//make sure we don't divide by 0 when there is no delta time (we are too fast)
			dT = 0.033f;
		}

		// A tap made before the prompt appears is remembered, because tappedBackground is never
		// reset, and it acts as soon as canContinue turns true.
		if (canContinue && tappedBackground)
		{
			if (skullBackground.enabled)
				SaveState.SeenGameTutorial = true;
			Time.timeScale = 1f;
			Destroy(gameObject);
		}

		lastRealTime = Time.realtimeSinceStartup;

		if (canContinue)
		{
			tapToContinue.enabled = true;
			// PingPong runs 0 to 1 and back every 2 real seconds, fading the prompt between gray
			// and fully transparent gray.
			tapToContinue.material.color = Color.Lerp(Color.gray, new Color(.5f,.5f,.5f,0), Mathf.PingPong(Time.realtimeSinceStartup,1));
		}
	}
      
	IEnumerator Tutorial()
	{
		while(true)
		{
			finger.transform.position = new Vector3(swipeUp.transform.position.x,
													swipeUp.transform.position.y,
													finger.transform.position.z);

			swipeUp.enabled = true;
			shieldUp.enabled = true;
			
			yield return StartCoroutine(WaitRealTime(.5f));
            // The finger moves until it is 100 units past the arrow's position; at fingerSpeed 45
            // that takes about 2.2 real seconds.
            while(finger.transform.position.y - swipeUp.transform.position.y < 100)
			{
				finger.transform.Translate(Vector3.up * fingerSpeed * dT);
				yield return 0;
			}
			
			yield return StartCoroutine(WaitRealTime(.5f));
			
			swipeUp.enabled = false;
			shieldUp.enabled = false;
			
			finger.transform.position = new Vector3(swipeLeft.transform.position.x,
													swipeLeft.transform.position.y,
													finger.transform.position.z);
			
			swipeLeft.enabled = true;
			shieldLeft.enabled = true;
			
			yield return StartCoroutine(WaitRealTime(.5f));
			while(swipeLeft.transform.position.x - finger.transform.position.x < 100)
			{
				finger.transform.Translate(Vector3.left * fingerSpeed * dT);
				yield return 0;
			}
			
			yield return StartCoroutine(WaitRealTime(.5f));
			
			swipeLeft.enabled = false;
			shieldLeft.enabled = false;
			
			finger.transform.position = new Vector3(swipeDown.transform.position.x,
													swipeDown.transform.position.y,
													finger.transform.position.z);
			
			swipeDown.enabled = true;
			shieldDown.enabled = true;
			
			yield return StartCoroutine(WaitRealTime(.5f));
			while(swipeDown.transform.position.y - finger.transform.position.y < 100)
			{
				finger.transform.Translate(Vector3.down * fingerSpeed * dT);
				yield return 0;
			}
			// Set after the down swipe of the first cycle, and it is never cleared.
			canContinue = true;
			yield return StartCoroutine(WaitRealTime(.5f));
			
			swipeDown.enabled = false;
			shieldDown.enabled = false;
			
			finger.transform.position = new Vector3(swipeRight.transform.position.x,
													swipeRight.transform.position.y,
													finger.transform.position.z);
			
			swipeRight.enabled = true;
			shieldRight.enabled = true;
			
			yield return StartCoroutine(WaitRealTime(.5f));
			
			while(finger.transform.position.x - swipeRight.transform.position.x < 100)
			{
				finger.transform.Translate(Vector3.right * fingerSpeed * dT);
				yield return 0;
			}
			
			yield return StartCoroutine(WaitRealTime(.5f));
			swipeRight.enabled = false;
			shieldRight.enabled = false;
		}
	}

	/// <summary>
	/// Adds dT every frame and yields one extra frame at the end. For example, with dT 0.033 a wait
	/// of 0.5 lasts 16 frames (0.528) plus one.
	/// </summary>
	IEnumerator WaitRealTime(float time)
	{
		float timer = 0;
		while(timer < time)
		{
			timer += dT;
			yield return 0;
		}
		
		yield return 0;
	}
}
