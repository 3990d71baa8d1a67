// Stand-in for the Unity engine's legacy Animation, AnimationState, AnimationClip and AnimationCurve, not the engine.
// Clips are blank placeholders with a length; a state's time advances with the frame at its speed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; }   // settable in the stand-in: clips are built by the scenes
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	// An event in a clip: when a playing state passes its time, functionName is called on the scripts of the
	// Animation's object with the parameter its signature takes.
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public float floatParameter;
		public int intParameter;
		public string stringParameter;
	}

	public class AnimationState
	{
		internal Animation animation;
		internal float fadeTarget = 1f, fadeSpeed;
		internal WrapMode mode;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode { get { return mode; } set { mode = value; } }
		public float length { get { return clip.length; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}
		internal WrapMode Wrap
		{
			get { WrapMode m = mode != WrapMode.Default ? mode : animation.wrapMode; return m == WrapMode.Default ? WrapMode.Once : m; }
		}
		internal void Stop() { enabled = false; weight = 0f; time = 0f; fadeSpeed = 0f; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<KeyValuePair<AnimationState, float>> queue = new List<KeyValuePair<AnimationState, float>>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) { s = new AnimationState { animation = this, name = newName }; states.Add(s); }
			s.clip = clip;
			s.mode = clip.wrapMode;
			if (this.clip == null) this.clip = clip;
		}
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		AnimationState Named(string name)
		{
			AnimationState s = this[name];
			if (s == null) Debug.Log("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}
		void StopOthers(AnimationState keep, PlayMode mode, float fade)
		{
			foreach (AnimationState s in states)
				if (s != keep && s.enabled && (mode == PlayMode.StopAll || s.layer == keep.layer))
				{
					if (fade > 0f && s.weight > 0f) { s.fadeTarget = 0f; s.fadeSpeed = s.weight / fade; }
					else s.Stop();
				}
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// Starts the state at once; one already playing is not rewound.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = Named(animation);
			if (s == null) return false;
			StopOthers(s, mode, 0f);
			s.enabled = true; s.weight = 1f; s.fadeTarget = 1f; s.fadeSpeed = 0f;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		// Fades the state in and the others of its layer out over fadeLength seconds.
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState s = Named(animation);
			if (s == null) return;
			if (fadeLength <= 0f) { Play(animation, mode); return; }
			StopOthers(s, mode, fadeLength);
			if (!s.enabled) { s.enabled = true; s.weight = 0f; }
			s.fadeTarget = 1f; s.fadeSpeed = 1f / fadeLength;
		}

		public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return CrossFadeQueued(animation, fadeLength, queue, PlayMode.StopSameLayer); }
		// CompleteOthers: starts once every other state has stopped; PlayNow: starts over from the beginning at once.
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			// This queues and returns the named state itself. Unity instead creates a new copy of
			// the state for the queued play and returns that copy.
			AnimationState s = Named(animation);
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				if (queue == QueueMode.PlayNow) s.time = 0f;
				CrossFade(animation, fadeLength, mode);
			}
			else this.queue.Add(new KeyValuePair<AnimationState, float>(s, fadeLength));
			return s;
		}

		public void Stop() { foreach (AnimationState s in states) s.Stop(); queue.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }
		/// <summary>
		/// Does nothing here. Unity's Sample applies the current pose of the playing states to the
		/// object immediately.
		/// </summary>
		public void Sample() { }

		internal override void EngineEnable() { if (playAutomatically && clip != null) Play(clip.name); }

		// Advances the playing states: Once stops (and rewinds) at the end, Loop/PingPong/ClampForever go on.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float before = s.time;
				s.time += dt * s.speed;
				// Event times are compared with the state's running time, which is never wrapped
				// back. As a result, an event in a Loop or PingPong clip fires on the first pass
				// only, whereas Unity fires it on every cycle.
				foreach (AnimationEvent e in s.clip.events.ToArray())
					if (e.time > before && e.time <= s.time) Fire(e);
				if (s.fadeSpeed > 0f)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeSpeed * dt);
					if (s.weight == s.fadeTarget) s.fadeSpeed = 0f;
					if (s.weight <= 0f && s.fadeTarget <= 0f) { s.Stop(); continue; }
				}
				if (s.Wrap == WrapMode.Once && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) s.Stop();
			}
			if (queue.Count > 0 && !isPlaying)
			{
				KeyValuePair<AnimationState, float> next = queue[0];
				queue.RemoveAt(0);
				CrossFade(next.Key.name, next.Value, PlayMode.StopSameLayer);
			}
		}

		void Fire(AnimationEvent e)
		{
			foreach (Component c in owner.components.ToArray())
			{
				System.Reflection.MethodInfo m = c is MonoBehaviour ? EngineHost.FindMethod(c.GetType(), e.functionName, 1) : null;
				if (m == null) continue;
				Type pt = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
				EngineHost.Call(c, m, pt == typeof(float) ? (object)e.floatParameter : pt == typeof(int) ? (object)e.intParameter
					: pt == typeof(string) ? (object)e.stringParameter : pt == typeof(AnimationEvent) ? e : null);
			}
		}

		internal override void CopyTo(Component clone)
		{
			Animation a = (Animation)clone;
			a.clip = clip; a.playAutomatically = playAutomatically; a.wrapMode = wrapMode;
			foreach (AnimationState s in states)
				a.states.Add(new AnimationState { animation = a, name = s.name, clip = s.clip, mode = s.mode, speed = s.speed, layer = s.layer });
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys
		{
			get { return (Keyframe[])k.Clone(); }
			set { k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
		}
		public Keyframe this[int index] { get { return k[index]; } }
		public int length { get { return k.Length; } }
		// Hermite between keys with their tangents (zero tangents ease in and out); clamped outside the keys.
		public float Evaluate(float time)
		{
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 0;
			while (k[i + 1].time < time) i++;
			Keyframe a = k[i], b = k[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
				+ (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}
}
