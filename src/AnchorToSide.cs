/*
 * Shifts this object sideways once on wake so it stays near the left or right screen edge when the
 * screen is wider than 4:3.
 */
using UnityEngine;

public class AnchorToSide : MonoBehaviour {
	public static Vector2 defaultScreenSize = new Vector2(1024, 768);
	public bool anchorLeft;
	
	void Awake() {
		// Width at the 768 reference height; at 1920x1080 this rounds to 1365, a 170.5 unit shift.
		int newScreenWidth = Mathf.RoundToInt(((float)Screen.width / (float)Screen.height) *  defaultScreenSize.y);
		
		if (anchorLeft) {
			transform.Translate(-((newScreenWidth - defaultScreenSize.x) / 2), 0, 0);
		} else {
			transform.Translate(((newScreenWidth - defaultScreenSize.x) / 2), 0, 0);
		}
	}
}
