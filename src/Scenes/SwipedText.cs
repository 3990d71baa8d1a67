using UnityEngine;

// Scene-side, for the SwipeInput test screen: shows on its text the direction of the last "Swiped" that
// Swipe broadcast (0-3 as InputManager.SwipeType).
public class SwipedText : MonoBehaviour {
	void Swiped(int direction) {
		GetComponent<SpriteText>().Text = ((InputManager.SwipeType)direction).ToString();
	}
}
