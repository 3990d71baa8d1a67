/*
 * Loops background pieces past the camera endlessly. The landscape, nearground, midground and
 * farground layers each treat three transforms as a ring with a current index. When cameraRoot
 * passes the current piece by a scale-based threshold, the piece behind it jumps forward and the
 * index wraps 0, 1, 2, 0. Near and mid jumps also scatter one of three prop sets with random
 * positions and rotations. Start scatters those six sets once so the first pieces are populated.
 */
using UnityEngine;
using System;
using random = UnityEngine.Random;

public class ScrollingSceneManager : MonoBehaviour {
	
	public Transform cameraRoot;
	
	public Transform[] landscapes;
	private int currentLandscape;
	
	public Transform[] neargrounds;
	private int currentNearground;
	public RandomizedProp[] neargroundProps;
	public RandomizedProp[] neargroundPropsForward;
	public RandomizedProp[] neargroundPropsBackward;
	public Vector3 neargroundPropAbsMax;
	
	public Transform[] midgrounds;
	private int currentMidground;
	public RandomizedProp[] midgroundProps;
	public RandomizedProp[] midgroundPropsForward;
	public RandomizedProp[] midgroundPropsBackward;
	public Vector3 midgroundPropAbsMax;
	
	public Transform[] fargrounds;
	private int currentFarground;
	public RandomizedProp[] fargroundProps;
	public RandomizedProp[] fargroundPropsForward;
	public RandomizedProp[] fargroundPropsBackward;
	public Vector3 fargroundPropAbsMax;
			
	private void Start() {
		RegenerateObjects(neargroundProps, neargroundPropAbsMax);
		RegenerateObjects(neargroundPropsForward, neargroundPropAbsMax);
		RegenerateObjects(neargroundPropsBackward, neargroundPropAbsMax);
		
		RegenerateObjects(midgroundProps, midgroundPropAbsMax);
		RegenerateObjects(midgroundPropsForward, midgroundPropAbsMax);
		RegenerateObjects(midgroundPropsBackward, midgroundPropAbsMax);
	}
	
	public void Update() {
		
		// Keep the landscapes perpetually moving.
		if (cameraRoot.position.x >= landscapes[currentLandscape].position.x + landscapes[currentLandscape].localScale.x * 5) {
			
			// Translate the landscape backwards.
			if (currentLandscape == 0) {
				// The piece before index 0 in the ring is index 2. The jump uses landscapes[0]'s
				// scale for every piece, so the pieces should share one scale. With scale 2, the
				// trigger is current x + 10 and the jump is 60.
				landscapes[2].Translate(Vector3.right * landscapes[0].localScale.x * 30);
			} else {
				landscapes[currentLandscape - 1].Translate(Vector3.right * landscapes[0].localScale.x * 30);
			}
			
			// Only indices 0 to 2 are used, so each layer array needs at least three entries.
			if (currentLandscape == 2)
				currentLandscape = 0;
			else
				currentLandscape++;
		}
		
		// Keep the nearground config perpetually moving.
		if (cameraRoot.position.x >= neargrounds[currentNearground].position.x + neargrounds[currentNearground].localScale.x * 0.5f) {
			if (currentNearground == 0) {
				// Here the trigger is half a scale and the jump three scales. With scale 20,
				// passing current x + 10 moves the trailing piece 60 right.
				neargrounds[2].Translate(Vector3.right * neargrounds[0].localScale.x * 3);
			} else {
				neargrounds[currentNearground - 1].Translate(Vector3.right * neargrounds[0].localScale.x * 3);
			}
			
			// Potentially randomize elements on them as well.
			if (currentNearground == 0) {
				// Make sure to continue exactly where the previous grounds were spawning.
				// We start them out of order to make the transition smoother.
				RegenerateObjects(neargroundPropsBackward, neargroundPropAbsMax);
			} else if (currentNearground == 1) {
				// Index 0 scatters the backward set, 1 the plain set and 2 the forward set, so
				// each set is refreshed in a fixed turn.
				RegenerateObjects(neargroundProps, neargroundPropAbsMax);
			} else if (currentNearground == 2) {
				RegenerateObjects(neargroundPropsForward, neargroundPropAbsMax);
			}
			
			if (currentNearground == 2)
				currentNearground = 0;
			else
				currentNearground++;
		}
		
		// Keep the midground config perpetually moving.
		if (cameraRoot.position.x >= midgrounds[currentMidground].position.x + midgrounds[currentMidground].localScale.x * 0.5f) {
			if (currentMidground == 0) {
				midgrounds[2].Translate(Vector3.right * midgrounds[0].localScale.x * 3);
			} else {
				midgrounds[currentMidground - 1].Translate(Vector3.right * midgrounds[0].localScale.x * 3);
			}
			
			// Potentially randomize elements on them as well.
			if (currentMidground == 0) {
				// Same rotation of prop sets as the nearground, using midground bounds.
				RegenerateObjects(midgroundPropsBackward, midgroundPropAbsMax);
			} else if (currentMidground == 1) {
				RegenerateObjects(midgroundProps, midgroundPropAbsMax);
			} else if (currentMidground == 2) {
				RegenerateObjects(midgroundPropsForward, midgroundPropAbsMax);
			}
			
			if (currentMidground == 2)
				currentMidground = 0;
			else
				currentMidground++;
		}
	
		// Keep the farground config perpetually moving.
		if (cameraRoot.position.x >= fargrounds[currentFarground].position.x + fargrounds[currentFarground].localScale.x * 0.5f) {
			if (currentFarground == 0) {
				// Fargrounds are moved like the other layers, but no props are scattered on them.
				fargrounds[2].Translate(Vector3.right * fargrounds[0].localScale.x * 3);
			} else {
				fargrounds[currentFarground - 1].Translate(Vector3.right * fargrounds[0].localScale.x * 3);
			}
			
			if (currentFarground == 2)
				currentFarground = 0;
			else
				currentFarground++;
		}
	}
	
	/// <summary>
	/// Each prop is reactivated and placed in its parent's local space. x and z are kept radius
	/// inside ±bounds, so with bounds.x 5 and radius 1, x falls in [-4, 4]. The height comes from
	/// the prop's own range.
	/// </summary>
	public void RegenerateObjects(RandomizedProp[] props, Vector3 bounds) {
		foreach (RandomizedProp p in props) {
			p.gameObject.SetActive(true);
			
			p.transform.localPosition = new Vector3(
				random.Range(-bounds.x + p.radius, bounds.x - p.radius),
				random.Range(p.minHeight, p.maxHeight),
				random.Range(-bounds.z + p.radius, bounds.z - p.radius)
			);

			// Each Euler axis is drawn on its own between that axis's min and max.
			p.transform.localEulerAngles = new Vector3(
				random.Range(p.minRotation.x, p.maxRotation.x),
				random.Range(p.minRotation.y, p.maxRotation.y),
				random.Range(p.minRotation.z, p.maxRotation.z)
			);
		}
	}
}
