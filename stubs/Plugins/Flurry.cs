// Stand-in for the Prime31 Flurry analytics plugin: what would be reported is logged.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryBinding {
	static string Params(Dictionary<string, string> p) {
		List<string> parts = new List<string>();
		if (p != null) foreach (KeyValuePair<string, string> kv in p) parts.Add(kv.Key + "=" + kv.Value);
		return " {" + string.Join(", ", parts.ToArray()) + "}";
	}

	/// <summary>
	/// The API key is ignored and nothing is sent. The Flurry plugin starts an analytics session
	/// with that key.
	/// </summary>
	public static void startSession(string apiKey) { Debug.Log("Flurry: session started"); }
	public static void setSessionReportsOnCloseEnabled(bool on) { }
	public static void setSessionReportsOnPauseEnabled(bool on) { }

	public static void logEvent(string eventName, bool isTimed) {
		Debug.Log("Flurry: " + (isTimed ? "timed event " : "event ") + eventName);
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed) {
		Debug.Log("Flurry: " + (isTimed ? "timed event " : "event ") + eventName + Params(parameters));
	}

	public static void endTimedEvent(string eventName) { Debug.Log("Flurry: end " + eventName); }

	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters) {
		Debug.Log("Flurry: end " + eventName + Params(parameters));
	}
}
