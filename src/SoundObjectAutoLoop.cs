/*
 * Starts one looping delayed sound at this object's position, with normal pitch and no
 * auto-destroy.
 */
using UnityEngine;

public class SoundObjectAutoLoop : MonoBehaviour {
	public AudioClip clip;
	public float volume, playTime, delayTime;

	// Use this for initialization
	void Start () {
		SoundObject.PlayAudioClipLoopingDelay(clip, gameObject.transform.position, volume, 1f, playTime, delayTime, -1f);
	}

}
