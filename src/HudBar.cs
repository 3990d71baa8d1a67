/*
 * Scales this object by how much wider the screen is than 4:3, then shrinks the main scene
 * camera's viewport from the top to make room for a bar.
 */
using UnityEngine;

public class HudBar : MonoBehaviour {
	public Camera mainSceneCamera;
	// Use this for initialization
	void Start () {
		mainSceneCamera = (FindObjectOfType(typeof(MainSceneCamera)) as MainSceneCamera).camera;
		float desiredRatio=4f/3f;
		float ratio = (float)Screen.width / (float)Screen.height;
		float scale = ratio / desiredRatio;
		transform.localScale = Vector3.one * scale;
		
		
		// A bar 64 of 768 reference pixels tall, scaled the same way; at 16:9 the scale is 1.333,
		// so the camera keeps the bottom 1-0.111 = 0.889 of the screen.
		float barRatio = 64f / 768;
		float adjustedBarRatio = barRatio*scale;
		mainSceneCamera.rect = new Rect(0, 0, 1, 1-adjustedBarRatio);
	}
}
