/*
 * Flies a particle effect from an object's screen position to a fixed target. Init stamps the
 * start point and time, and Update lerps at double rate so the effect arrives at 0.5 s, then hides
 * it.
 */
using UnityEngine;

public class RageBall : MonoBehaviour
{
	private ParticleRenderer particleRenderer;
	public Transform target;
	private Vector3 targetVector;
	public Camera mainCamera;
	
	private Vector3 spawnPoint;
	private float startTime;
	
	private Transform tempTarget;
	
	private void Start()
	{
		mainCamera = (FindObjectOfType(typeof(MainSceneCamera)) as MainSceneCamera).camera;
		
		particleRenderer = GetComponent<ParticleRenderer>();
		
		targetVector = new Vector3(target.position.x, target.position.y, -995.0f);
	}
	
	private void Update()
	{
		if(particleRenderer.enabled)
		{
			transform.position = Vector3.Lerp(spawnPoint, targetVector, (Time.realtimeSinceStartup - startTime) * 2);
			if(Time.realtimeSinceStartup - startTime > 0.5f)
				particleRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Must follow Start, which fetches particleRenderer.
	/// </summary>
	public void Init(Transform s)
	{
		tempTarget = s;
		
		AttachToTempTarget();
	
		startTime = Time.realtimeSinceStartup;
		particleRenderer.enabled = true;
		
	}
	
	private  void AttachToTempTarget()
	{
		// The screen point is shifted left by half the screen width and down by 384 over the
		// camera's viewport height.
		spawnPoint = mainCamera.WorldToScreenPoint(tempTarget.position);
		spawnPoint.x -= Screen.width * 0.5F;
		spawnPoint.y -= 384.0f / mainCamera.rect.height;
		spawnPoint.z = -995;
		
		transform.position = spawnPoint;
	}

}
