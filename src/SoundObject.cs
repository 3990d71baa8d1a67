/*
 * Spawns GameObjects that play an AudioClip at a world position, either once or in a repeating
 * play/pause cycle. The one-shot path builds an AudioSource directly and destroys the object after
 * the play time. The looping path adds a SoundObject whose Setup creates the source and starts a
 * cycle in which _PlaySound and _DelaySound schedule each other through Invoke until the object is
 * destroyed.
 */
using UnityEngine;

public class SoundObject : MonoBehaviour {

	AudioSource _source;
	float _playTime, _delayTime, _randomVariance;

	void Setup(AudioClip clip, Vector3 position, float volume, float pitch, float playTime_, float delayTime_, float autoDestroy_, float randomVariance_)
	{
		// Setup may run only once per object; a second call leaves the existing source and timers
		// unchanged.
		if(null != _source)
		{
			Debug.LogError("Already created sound clip and listener for this object!");
			return;
		}

		// Zero or negative, such as the -1 default, means the loop never destroys itself.
		if(autoDestroy_ > 0f)
			Destroy(gameObject, autoDestroy_);
		
		gameObject.transform.position = position;
		_playTime = playTime_;
		_delayTime = delayTime_;
		_randomVariance = randomVariance_;
		_source = gameObject.AddComponent<AudioSource> ();
		_source.clip = clip;
		_source.volume = volume;
		_source.pitch = pitch;
		_source.minDistance = 500f;
		_source.maxDistance = 1000f;
		_PlaySound ();
	}

	void _PlaySound()
	{
		_source.Play ();
		float playTime = _playTime;
		if (_randomVariance > 0f) {
			// Variance widens the window on both sides, e.g. playTime 2 with variance 0.5 gives
			// 1.5 to 2.5 seconds.
			playTime = Random.Range (_playTime - _randomVariance, _playTime + _randomVariance);
		}
		// Invoke finds the method by name, so renaming either method breaks the cycle.
		Invoke ("_DelaySound", playTime);
	}

	void _DelaySound()
	{
		_source.Stop ();
		float delayTime = _delayTime;
		if (_randomVariance > 0f) {
			delayTime = Random.Range (_delayTime - _randomVariance, _delayTime + _randomVariance);
		}
		Invoke ("_PlaySound", delayTime);
	}

	public static GameObject PlayAudioClipLoopingDelay(AudioClip clip, Vector3 position, float volume, float pitch, float playTime, float delayTime, float autoDestroyTime = -1f, float randomVariance = 0f){
		GameObject soundSourceGO = new GameObject ("RepeatAudio-" + clip);
		soundSourceGO.AddComponent<SoundObject>();
		soundSourceGO.GetComponent<SoundObject>().Setup(clip, position, volume, pitch, playTime, delayTime, autoDestroyTime, randomVariance);
		return soundSourceGO;
	}

	public static GameObject PlayAudioClip(AudioClip clip, Vector3 position, float volume, float pitch){
		// The clip length becomes the object's lifetime; a null clip yields null from the overload
		// below.
		return PlayAudioClip(clip, position, volume, pitch, clip ? clip.length : 0f);
	}

	public static GameObject PlayAudioClip(AudioClip clip, Vector3 position, float volume, float pitch, float playTime){
		if (clip == null) {
			return null;
		}
		GameObject soundSource = new GameObject("1ShotAudio-" + clip);
		soundSource.transform.position = position;
		AudioSource asource = soundSource.AddComponent<AudioSource>();
		asource.clip = clip;
		asource.volume = volume;
		asource.pitch = pitch;
		asource.minDistance = 500f;
		asource.maxDistance = 1000f;
		asource.Play();
		Destroy(soundSource, playTime);
		return soundSource;
	}


}
