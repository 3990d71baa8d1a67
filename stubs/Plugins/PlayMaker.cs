// Stand-in for the PlayMaker plugin: an FSM reduced to what the game uses, SendEvent, and a table that
// the scene layouts fill (Wire) with what each event did: a message sent to a target after a delay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour {
	[Serializable]
	public class FsmWire {
		public string eventName;
		public GameObject target;
		public string message;
		public float delay;
		public bool destroy;   // PlayMaker's Destroy Object action instead of a message
		public Component test;  // Get Property + Bool Test: the event goes on only while test's bool property `message` is true
	}

	public List<FsmWire> wires = new List<FsmWire>();

	public void Wire(string eventName, GameObject target, string message, float delay = 0f) {
		wires.Add(new FsmWire { eventName = eventName, target = target, message = message, delay = delay });
	}

	public void WireDestroy(string eventName, GameObject target, float delay = 0f) {
		wires.Add(new FsmWire { eventName = eventName, target = target, delay = delay, destroy = true });
	}

	public void WireTest(string eventName, Component target, string boolProperty) {
		wires.Add(new FsmWire { eventName = eventName, test = target, message = boolProperty });
	}

	public void SendEvent(string eventName) {
		bool wired = false;
		foreach (FsmWire w in wires.ToArray()) {
			if (w.eventName != eventName) continue;
			if (w.test) {
				if (!(bool)w.test.GetType().GetProperty(w.message).GetValue(w.test, null)) return;
				continue;
			}
			wired = true;
			if (w.delay > 0f) StartCoroutine(SendLater(w));
			else Fire(w);
		}
		if (!wired) Debug.Log("PlayMaker: unwired event " + eventName + " on " + name);
	}

	IEnumerator SendLater(FsmWire w) {
		yield return new WaitForSeconds(w.delay);
		Fire(w);
	}

	static void Fire(FsmWire w) {
		if (!w.target) return;
		if (w.destroy) Destroy(w.target);
		else w.target.SendMessage(w.message);
	}
}
