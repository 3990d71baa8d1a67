// Stand-in for the iTween plugin: the calls and hashtable keys the game uses. A tween is an iTween
// component on the target that runs over time (scaled Time.deltaTime); the *Update calls move a step
// towards their target on each call (smoothed over their time times 0.05, no easing), as in iTween.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	/// <summary>
	/// Only these twelve ease names exist here. A string naming another iTween ease, such as
	/// easeOutBounce, makes Enum.Parse in Launch throw, whereas iTween accepts it.
	/// </summary>
	public enum EaseType {
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInSine, easeOutSine, easeInOutSine, easeOutExpo, linear, spring
	}

	enum Kind { Move, Rotate, Shake }

	static readonly List<iTween> running = new List<iTween>();
	// The share of an *Update call's time that is its smoothing time (iTween's updateTimePercentage).
	const float UpdateTimePercentage = 0.05f;

	Kind kind;
	Hashtable args;
	float time, delay, runningTime;
	bool started, local;
	EaseType ease;
	Vector3 from, to;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, Kind.Shake, args); }

	public static void MoveUpdate(GameObject target, Vector3 position, float time) {
		Hashtable h = new Hashtable();
		h["position"] = position;
		h["time"] = time;
		MoveUpdate(target, h);
	}

	public static void MoveUpdate(GameObject target, Hashtable args) {
		args = Clean(args);
		Transform t = target.transform;
		bool isLocal = Flag(args, "islocal");
		Vector3 cur = isLocal ? t.localPosition : t.position;
		Vector3 goal = args["position"] is Transform ? ((Transform)args["position"]).position
			: args["position"] is Vector3 ? (Vector3)args["position"] : cur;
		Vector3 v = SmoothDamp(cur, goal, Num(args, "time", 1f) * UpdateTimePercentage);
		if (isLocal) t.localPosition = v; else t.position = v;
	}

	public static void RotateUpdate(GameObject target, Hashtable args) {
		args = Clean(args);
		Transform t = target.transform;
		bool isLocal = Flag(args, "islocal");
		Vector3 cur = isLocal ? t.localEulerAngles : t.eulerAngles;
		Vector3 goal = args["rotation"] is Transform ? ((Transform)args["rotation"]).eulerAngles
			: args["rotation"] is Vector3 ? (Vector3)args["rotation"] : cur;
		goal = ShortestTurn(cur, goal);
		Vector3 v = SmoothDamp(cur, goal, Num(args, "time", 1f) * UpdateTimePercentage);
		if (isLocal) t.localEulerAngles = v; else t.eulerAngles = v;
	}

	/// <summary>
	/// Only time, delay, islocal and easetype are read here. iTween's speed, looptype, onstart and
	/// onupdate keys are ignored, so every tween plays once over its time with no start or update
	/// callbacks.
	/// </summary>
	static void Launch(GameObject target, Kind kind, Hashtable args) {
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = Clean(args);
		tw.time = Num(tw.args, "time", 1f);
		tw.delay = Num(tw.args, "delay", 0f);
		tw.local = Flag(tw.args, "islocal");
		object e = tw.args["easetype"];
		tw.ease = e is EaseType ? (EaseType)e : e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e, true) : EaseType.easeOutExpo;
		running.Add(tw);
	}

	// iTween reads its keys in lower case; the caller may reuse its hashtable, so it is copied.
	static Hashtable Clean(Hashtable args) {
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return h;
	}

	static float Num(Hashtable h, string key, float def) { return h.Contains(key) ? Convert.ToSingle(h[key]) : def; }
	static bool Flag(Hashtable h, string key) { return h.Contains(key) && Convert.ToBoolean(h[key]); }

	static float DeltaAngle(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

	// The angles of `to` taken the short way round from `from`.
	static Vector3 ShortestTurn(Vector3 from, Vector3 to) {
		return from + new Vector3(DeltaAngle(from.x, to.x), DeltaAngle(from.y, to.y), DeltaAngle(from.z, to.z));
	}

	static Vector3 SmoothDamp(Vector3 current, Vector3 target, float smoothTime) {
		return new Vector3(SmoothDamp(current.x, target.x, smoothTime), SmoothDamp(current.y, target.y, smoothTime), SmoothDamp(current.z, target.z, smoothTime));
	}

	// Unity's critically damped spring (Mathf.SmoothDamp) from rest, one frame's step.
	static float SmoothDamp(float current, float target, float smoothTime) {
		float dt = Time.deltaTime;
		if (dt <= 0f) return current;
		smoothTime = Mathf.Max(0.0001f, smoothTime);
		float omega = 2f / smoothTime, x = omega * dt;
		float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = current - target;
		float temp = omega * change * dt;
		float output = target + (change + temp) * exp;
		if ((target - current > 0f) == (output > target)) output = target;
		return output;
	}

	void Begin() {
		started = true;
		foreach (iTween other in running.ToArray()) {
			if (!other) { running.Remove(other); continue; }
			if (other != this && other.started && other.kind == kind && other.gameObject == gameObject) {
				running.Remove(other);
				Destroy(other);
			}
		}
		Transform t = transform;
		if (kind == Kind.Move) {
			from = local ? t.localPosition : t.position;
			object p = args["position"];
			to = p is Transform ? (local ? ((Transform)p).localPosition : ((Transform)p).position) : p is Vector3 ? (Vector3)p : from;
		} else if (kind == Kind.Rotate) {
			from = local ? t.localEulerAngles : t.eulerAngles;
			object r = args["rotation"];
			to = r is Transform ? (local ? ((Transform)r).localEulerAngles : ((Transform)r).eulerAngles) : r is Vector3 ? (Vector3)r : from;
			to = ShortestTurn(from, to);
		} else {
			from = t.eulerAngles;
			to = args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero;
		}
	}

	void Update() {
		if (!started) {
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		float pct = time <= 0f ? 1f : Mathf.Clamp01(runningTime / time);
		Apply(pct);
		runningTime += Time.deltaTime;
		if (pct >= 1f) Complete();
	}

	void Apply(float pct) {
		Transform t = transform;
		if (kind == Kind.Shake) {
			// back to the start, then a random turn within the amount, dying away over the time
			t.eulerAngles = from;
			if (pct == 0f) t.Rotate(to);
			float k = 1f - pct;
			t.Rotate(new Vector3(UnityEngine.Random.Range(-to.x * k, to.x * k), UnityEngine.Random.Range(-to.y * k, to.y * k),
				UnityEngine.Random.Range(-to.z * k, to.z * k)));
			return;
		}
		float f = Ease(ease, pct);
		Vector3 v = from + (to - from) * f;
		if (kind == Kind.Move) { if (local) t.localPosition = v; else t.position = v; }
		else { if (local) t.localEulerAngles = v; else t.eulerAngles = v; }
	}

	void Complete() {
		running.Remove(this);
		Destroy(this);
		// The oncomplete message is sent with no argument, whereas iTween passes the
		// oncompleteparams value along with it.
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args["oncompletetarget"] as GameObject;
		if (!target) target = gameObject;
		target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType e, float v) {
		float p = Mathf.PI;
		switch (e) {
		case EaseType.easeInQuad: return v * v;
		case EaseType.easeOutQuad: return -v * (v - 2f);
		case EaseType.easeInOutQuad: return v < 0.5f ? 2f * v * v : -1f + (4f - 2f * v) * v;
		case EaseType.easeInCubic: return v * v * v;
		case EaseType.easeOutCubic: v -= 1f; return v * v * v + 1f;
		case EaseType.easeInOutCubic: return v < 0.5f ? 4f * v * v * v : 1f + 4f * (v - 1f) * (v - 1f) * (v - 1f);
		case EaseType.easeInSine: return 1f - Mathf.Cos(v * p / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(v * p / 2f);
		case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(p * v) - 1f);
		case EaseType.easeOutExpo: return v >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * v);
		case EaseType.spring:
			v = Mathf.Clamp01(v);
			return (Mathf.Sin(v * p * (0.2f + 2.5f * v * v * v)) * Mathf.Pow(1f - v, 2.2f) + v) * (1f + 1.2f * (1f - v));
		default: return v;
		}
	}
}
