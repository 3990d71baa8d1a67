/*
 * Letterboxes or pillarboxes this camera's viewport so it keeps the horizontal:vertical ratio,
 * centred on screen.
 */
using UnityEngine;

public class LockCameraAspectRatio : MonoBehaviour {
	public float horizontal = 16;
	public float vertical = 9;
	
	void Start () {
		float desiredRatio = horizontal/vertical;
		float realRatio = (float)Screen.width /(float) Screen.height;
		float ratioRatio = realRatio / desiredRatio;
		Camera camera = this.GetComponent<Camera>();
		// Screen narrower than target: a 4:3 screen against 16:9 gives 1.333/1.778 = 0.75, so the
		// height is 0.75 with bars of 0.125 above and below.
		if (ratioRatio < 1){
			Rect newRect = camera.rect;
			newRect.width = 1;
			newRect.height = ratioRatio;
			newRect.x = 0;
			newRect.y = (1 - ratioRatio) / 2;
			camera.rect = newRect;
		}
		else {
			// Screen wider than target: a 2:1 screen gives 1.125, inverted to a width of 0.889
			// with x at 0.056.
			ratioRatio = 1 / ratioRatio;
			Rect newRect = camera.rect;
			newRect.width = ratioRatio;
			newRect.height = 1;
			newRect.x = (1 - ratioRatio) / 2;
			newRect.y = 0;
			camera.rect = newRect;
		}
	}
	
	void Update () {
	
	}
}
