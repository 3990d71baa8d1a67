/*
 * Listens for swipe gestures while enabled and stores each swipe's direction on the wave manager
 * as an InputManager swipe type cast to int.
 */
using UnityEngine;

public class InfSwipeGesture : MonoBehaviour {
	public WaveManager waveManager;
	
	void OnEnable(){
		Debug.Log("Registering finger gesture events from C# script");
		// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed component
		// from receiving swipes.
		FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
	}
	void OnDisable() {
		FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
	}
	
	/// <summary>
	/// Only the four cardinal directions set currentSwipeType, so any other direction leaves the
	/// previous value; finger index, start position and velocity are ignored.
	/// </summary>
	void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity) {
		//swipe direction: 8 = up, 2 = left, 1 = right, 4 = down
		
		if (direction == FingerGestures.SwipeDirection.Up){
			waveManager.currentSwipeType = (int)InputManager.SwipeType.Up;
		}	
		else if (direction == FingerGestures.SwipeDirection.Left){
			waveManager.currentSwipeType = (int)InputManager.SwipeType.Left;
		}	
		else if (direction == FingerGestures.SwipeDirection.Right){
			waveManager.currentSwipeType = (int)InputManager.SwipeType.Right;
		}	
		else if (direction == FingerGestures.SwipeDirection.Down){
			waveManager.currentSwipeType = (int)InputManager.SwipeType.Down;
		}	

	}	
}
