/*
 * Moves a cursor object with the mouse or touch in a virtual 1024 by 768 space centered on the
 * screen, and emits particles while the pointer is held nearly still for over two seconds. Each
 * frame compares the pointer with the position saved last frame.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {
    public Transform cursorObject;
    private Vector2 cursorPosition;
    private Vector2 lastCursorPosition;
    private float timeStayedStill;
    private TrailRenderer trailRenderer;
    private float trailTime;

    void Start() {
        lastCursorPosition = (Vector2)Input.mousePosition;
        trailRenderer = GetComponent<TrailRenderer>();
        trailTime = trailRenderer.time;
    }

    void Update() {
        // At timeScale 0.5 the trail lasts half its set time.
        trailRenderer.time = trailTime * Time.timeScale;
        cursorPosition = (Vector2)Input.mousePosition;
        // Still means under 12 pixels of movement since last frame with a touch or left button
        // down; a larger move or a release resets the timer.
        if (Vector2.Distance(cursorPosition, lastCursorPosition) < 12f && (Input.touchCount > 0 || Input.GetMouseButton(0))){
            timeStayedStill += Time.deltaTime;
        } else {
            timeStayedStill = 0;
        }
        if (timeStayedStill > 2f) {
            particleEmitter.emit = true;
        } else {
            particleEmitter.emit = false;
        }
		if (Input.GetMouseButtonDown(0)) {
			// A press snaps the cursor to the pointer; e.g. on a 2048 by 1536 screen, (1536, 768)
			// maps to (256, 0).
			cursorObject.localPosition = new Vector3((Input.mousePosition.x-Screen.width*0.5f)*(1024f/Screen.width), (Input.mousePosition.y-Screen.height*0.5f)*(768f/Screen.height), cursorObject.localPosition.z);
		}
        // Deltas count only inside the screen, though the last position is updated either way.
        if (cursorPosition.x >= 0 && cursorPosition.x < Screen.width && cursorPosition.y >= 0 && cursorPosition.y < Screen.height)
        {
            cursorObject.Translate((cursorPosition.x - lastCursorPosition.x) * (1024f / Screen.width),
            (cursorPosition.y - lastCursorPosition.y) * (768f / Screen.height), 0);
		}
        lastCursorPosition = cursorPosition;
    }
}
