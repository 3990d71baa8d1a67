/*
 * Wraps a first-in, first-out queue of swipe timings, each holding a start time and a window,
 * created in Awake with an initial capacity of 12. Removing from or peeking at an empty queue
 * throws, so check GetSwipeCount first.
 */
using UnityEngine;
using System.Collections;

public class SwipeQueue : MonoBehaviour {
	
	private System.Collections.Generic.Queue<SwipeData> swipeQueue;
	
	public struct SwipeData {
		public float timeToStart;
		public float swipeWindow;
	}
	
	// ----------------------- Unity
	
	void Awake () {
		swipeQueue = new System.Collections.Generic.Queue<SwipeData>(12);
	}
	
	// ----------------------- Functions
	
	public void AddSwipeToQueue (SwipeData item) {
		swipeQueue.Enqueue(item);
	}
	
	public SwipeData RemoveSwipeFromQueue () {
		return swipeQueue.Dequeue ();
	}
	
	public SwipeData GetFirstInQueue () {
		return swipeQueue.Peek();
	}
	
	public int GetSwipeCount () {
		return swipeQueue.Count;
	}
	
}
