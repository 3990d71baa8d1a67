/*
 * Detects single-finger swipes in four directions and broadcasts "Swiped" with a direction index.
 * Each Moved frame of the first touch is tested until one qualifies, after which tests wait for a
 * new touch.
 */
using UnityEngine;

public class Swipe : MonoBehaviour {
	private Vector2 touchStartPos = Vector2.zero;
	public float minSwipeDistance = 0.01f; 
	private float screenDiagonalSize;
	private float minSwipeDistancePixels;
	private bool touchStarted;

	private void Start() {
		screenDiagonalSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		// e.g. 1920x1080 gives a diagonal of about 2203 px, so the default 0.01 needs about 22 px.
		minSwipeDistancePixels = minSwipeDistance * screenDiagonalSize;
	}

	// Update is called once per frame
	private void Update() {
		if (Input.touchCount > 0) {
			var touch = Input.touches[0];
			switch (touch.phase) {
			case TouchPhase.Began:
				touchStarted = true;
				touchStartPos = touch.position;
				break;
			case TouchPhase.Canceled:
				touchStarted = false;
				break;
			case TouchPhase.Stationary:
				break;
			case TouchPhase.Moved:
				
				if (touchStarted) {
					TestForSwipeGesture(touch);
				}
				break;
			}
		}
	}

	private void TestForSwipeGesture(Touch touch) {
		Vector2 touchEndPos = touch.position;
		float distance = Vector2.Distance(touchEndPos, touchStartPos);
		
		if (distance > minSwipeDistancePixels) {
			float swipeHeight = touchEndPos.y - touchStartPos.y;
			float swipeWidth = touchEndPos.x - touchStartPos.x;
			float result = 180 / Mathf.PI * Mathf.Atan2(swipeWidth, swipeHeight);
			// Atan2 with x first measures clockwise from up; after the 45 shift, up is 315 (index
			// 0), right 45 (3), down 135 (1) and left 225 (2), each within 15 degrees.
			result = (360 + result - 45) % 360;
			if (result > 30 && result < 60) {
				CallSwipe(3);
				touchStarted = false;
			} else if (result > 120 && result < 150) {
				CallSwipe(1);
				touchStarted = false;
			} else if (result > 210 && result < 240) {
				CallSwipe(2);
				touchStarted = false;
			} else if (result > 300 && result < 330) {
				CallSwipe(0);
				touchStarted = false;
			}
		}
	}

	private void CallSwipe(int i){
		gameObject.BroadcastMessage("Swiped", i, SendMessageOptions.DontRequireReceiver);
	}
}
