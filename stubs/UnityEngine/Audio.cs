// Stand-in for the Unity engine's AudioSource, AudioClip and AudioListener, not the engine. Nothing is heard:
// a source keeps its settings and plays for the clip's length (in real time, as audio ignores Time.timeScale).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }   // settable in the stand-in: clips are blank placeholders built by the scenes
		public AudioClip() { length = 1f; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float vol = 1f;
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		float endTime = -1f, oneShotEnd = -1f;
		bool playing;

		// The clip last given to PlayOneShot (stand-in state; nothing is heard).
		public AudioClip lastOneShot { get; private set; }

		public bool isPlaying
		{
			get
			{
				float now = Time.realtimeSinceStartup;
				if (playing && !loop && now >= endTime) playing = false;
				return playing || now < oneShotEnd;
			}
		}
		float Length(AudioClip c) { return c.length / (pitch == 0f ? 1f : System.Math.Abs(pitch)); }

		public void Play()
		{
			if (clip == null || !enabled || !owner.Live) return;
			playing = true;
			endTime = Time.realtimeSinceStartup + Length(clip);
		}
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; oneShotEnd = -1f; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !owner.Live) return;
			lastOneShot = clip;
			oneShotEnd = System.Math.Max(oneShotEnd, Time.realtimeSinceStartup + Length(clip));
		}

		internal override void EngineEnable() { if (playOnAwake) Play(); }
		internal override void EngineDisable() { Stop(); }
		internal override void CopyTo(Component clone)
		{
			AudioSource a = (AudioSource)clone;
			a.clip = clip; a.volume = volume; a.pitch = pitch; a.loop = loop; a.playOnAwake = playOnAwake;
			a.minDistance = minDistance; a.maxDistance = maxDistance;
		}
	}
}
