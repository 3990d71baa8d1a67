using UnityEngine;

public class InputManager {
	// The ints 0-3 are the glyph directions; None (4) is "no swipe yet".
	public enum SwipeType {
		Up,
		Down,
		Left,
		Right,
		None
	}
}
