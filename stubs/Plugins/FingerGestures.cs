// Stand-in for the FingerGestures plugin: the swipe gesture only. As in the plugin, one FingerGestures
// object in the scene watches the pointer each frame; a press moved far and fast enough along one of
// the four directions raises OnFingerSwipe when it is released.
using UnityEngine;

public class FingerGestures : MonoBehaviour {
	public enum SwipeDirection { Right = 1, Left = 2, Down = 4, Up = 8 }

	public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);
	public static event SwipeEventHandler OnFingerSwipe;

	public float minDistance = 50f;      // pixels
	public float minVelocity = 150f;     // pixels per second
	public float directionTolerance = 0.7f; // the off-axis move may be at most this part of the main one

	bool down;
	Vector2 startPos;
	Vector2 lastPos;
	float startTime;

	void Update() {
		bool pressed = Input.GetMouseButton(0);
		Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if (pressed && !down) {
			startPos = pos;
			startTime = Time.realtimeSinceStartup;
		}
		if (pressed) lastPos = pos;
		if (!pressed && down) Released();
		down = pressed;
	}

	void Released() {
		Vector2 move = lastPos - startPos;
		float distance = move.magnitude;
		float velocity = distance / Mathf.Max(Time.realtimeSinceStartup - startTime, 0.001f);
		if (distance < minDistance || velocity < minVelocity) return;
		float ax = Mathf.Abs(move.x), ay = Mathf.Abs(move.y);
		SwipeDirection dir;
		if (ax >= ay && ay <= ax * directionTolerance) dir = move.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		else if (ay > ax && ax <= ay * directionTolerance) dir = move.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
		else return;
		if (OnFingerSwipe != null) OnFingerSwipe(0, startPos, dir, velocity);
	}
}
