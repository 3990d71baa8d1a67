/*
 * Changes the global time scale and plays numbered animation clips on this object.
 */
using UnityEngine;

public class KillCam : MonoBehaviour {
		
	void Start () {
		
	}
	
	public void SetGameSpeed(float speed){		
		Time.timeScale = speed;
	}

	public void PlayKillAnimation(int killIndex){
		// For example, killIndex 2 plays the clip named "killAnimation2".
		animation.Play("killAnimation" + killIndex);
	}
}
