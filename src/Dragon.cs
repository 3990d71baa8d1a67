using UnityEngine;

public class Dragon : MonoBehaviour {
	public GameObject[] beasts;
	public float speed = 15f;
	public float startBehindSpawn = 10f;
	public float flyAwayTime = 3f;
	
	[System.NonSerialized] public bool doneHeadStart;
	[System.NonSerialized] public float exitPoint;
	[System.NonSerialized] public ScrollingManager scrollManager;
	
	private WaveManager waveManager;
	private GameObject beast;
	private float spawnX;
	private float targetX;
	private bool carrying;
	private float doneTime;
	
	void Awake() {
		foreach (GameObject b in beasts) {
			b.SetActiveRecursively(false);
		}
	}
	
	public void SetScrollManager(ScrollingManager manager) {
		scrollManager = manager;
	}
	
	public void SetSpawn(float x) {
		spawnX = x;
	}
	
	public void SetManager(WaveManager manager) {
		waveManager = manager;
	}
	
	// The shield names the beast that carries the hero; the first one stands in for an unknown name.
	public void InitializeBeast(string beastName) {
		beast = beasts[0];
		foreach (GameObject b in beasts) {
			if (b.name == beastName) {
				beast = b;
			}
		}
	}
	
	// The beast flies from behind the spawn to `meters` ahead of it, the camera following.
	public void Headstart(int meters) {
		doneHeadStart = false;
		targetX = spawnX + meters;
		transform.position = new Vector3(spawnX - startBehindSpawn, transform.position.y, transform.position.z);
		beast.SetActiveRecursively(true);
		carrying = true;
		scrollManager.SetFocalPointtoDragon(0, transform);
	}
	
	void Update() {
		if (carrying) {
			transform.Translate(speed * Time.deltaTime, 0, 0, Space.World);
			if (transform.position.x >= targetX) {
				carrying = false;
				exitPoint = targetX;
				doneHeadStart = true;
				doneTime = Time.time;
				// The camera waits there while the hero walks up.
				scrollManager.SetFocalPointtoDragon(2, null);
			}
		} else if (doneHeadStart && beast && beast.active) {
			transform.Translate(0, speed * Time.deltaTime, speed * Time.deltaTime, Space.World);
			if (Time.time - doneTime > flyAwayTime) {
				beast.SetActiveRecursively(false);
			}
		}
	}
}
