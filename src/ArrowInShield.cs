using UnityEngine;

public class ArrowInShield : MonoBehaviour {
	public float stayTime = 4f;
	
	private Transform target;
	private float stickTime;
	private bool stuck = true;
	
	// The arrow shows and sticks in the target once `time` seconds have passed.
	public void Init(Transform target, float time) {
		this.target = target;
		stickTime = Time.time + time;
		stuck = false;
		renderer.enabled = false;
	}
	
	void Update() {
		if (!stuck && Time.time >= stickTime) {
			stuck = true;
			transform.parent = target;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			renderer.enabled = true;
			Destroy(gameObject, stayTime);
		}
	}
}
