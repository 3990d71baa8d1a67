// Stand-in for the Unity engine's MonoBehaviour (Invoke, coroutines) and its yield instructions, not the engine.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int waitFrame;          // resume in a later frame than this
		internal float resumeTime = -1f; // or at this scaled time (WaitForSeconds)
		internal Coroutine child;        // or when this one ends
		internal List<Coroutine> waiters = new List<Coroutine>();
	}
}
