/*
 * Pulses the material's _Shininess between lowBound and highBound, one sweep per second.
 */
using UnityEngine;

public class MenuItemPulseSpecular : MonoBehaviour {

	public float lowBound;
	public float highBound;
	
	void Update () {
	    renderer.material.SetFloat("_Shininess", Mathf.Lerp(lowBound, highBound, Mathf.PingPong(Time.time, 1.0f)));
	}
}
