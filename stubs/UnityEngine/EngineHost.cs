// Stand-in for the Unity engine's player loop, plus the hooks a host uses to drive it (not Unity API), not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> sceneLoader;
		public static Action<string> log = delegate(string line) { Console.Out.WriteLine(line); };

		static List<GameObject> all = new List<GameObject>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		class Invocation { public MonoBehaviour owner; public string name; public float time; public bool cancelled; }
		static List<Invocation> invokes = new List<Invocation>();

		// ---- host API ----
		public static void Reset()
		{
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			all.Clear(); doomed.Clear(); loads.Clear(); coroutines.Clear(); invokes.Clear();
			Time.ResetClock();
			Input.ResetState();
			Screen.SetResolution(1024, 768, true);
			Random.seed = 0;
			Resources.ResetRegistry();
			PlayerPrefs.Reload();
			Application.loadedLevelName = "";
			AudioListener.volume = 1f;
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Wait(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup + 0.0001f < end) Frame();
		}

		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed && !go.isAsset) yield return go;
		}

		// One frame: input, time, the level loads asked for in the last frame, Start, Update, Invoke timers and
		// coroutines, animation, LateUpdate, OnGUI, destruction.
		public static void Frame()
		{
			Input.BeginFrame();
			Time.Advance();
			// As in Unity, a level loads in the next frame: its Awake, Start and first Update share a frameCount.
			RunLoads();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.awoken && b.enabledFlag && b.owner.Live && !b.destroyed)
				{
					b.started = true;
					CallMessage(b, "Start");
				}
			// Only Update, LateUpdate and OnGUI are broadcast. FixedUpdate and physics never run
			// in this stub, whereas Unity calls FixedUpdate on a fixed timestep.
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			foreach (GameObject go in all.ToArray())
				if (go.Live)
					foreach (Component c in go.components.ToArray())
						if (c is Animation && ((Animation)c).enabledFlag) ((Animation)c).Advance(Time.deltaTime);
			Broadcast("LateUpdate");
			GUI.drawnLabels.Clear();
			// OnGUI runs once per frame here. Unity calls it several times per frame: once for
			// layout, and again for each input event and repaint.
			Broadcast("OnGUI");
			RunDestroys();
		}

		// ---- registry, activation, destruction ----
		internal static void Register(GameObject go) { all.Add(go); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in all)
				if (go.Live)
					foreach (Component c in go.components)
						if (c is MonoBehaviour) l.Add((MonoBehaviour)c);
			return l;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabledFlag && !b.destroyed && b.owner.Live) CallMessage(b, message);
		}

		static void Gather(Transform t, List<GameObject> l)
		{
			l.Add(t.gameObject);
			foreach (Transform c in t.children) Gather(c, l);
		}

		// Runs a change of active state or parent, then wakes/enables or disables what it changed.
		internal static void ChangeActivation(Transform root, Action change)
		{
			List<GameObject> l = new List<GameObject>();
			Gather(root, l);
			bool[] before = new bool[l.Count];
			for (int i = 0; i < l.Count; i++) before[i] = l[i].Live;
			change();
			for (int i = 0; i < l.Count; i++) if (before[i] && !l[i].Live) Deactivated(l[i]);
			for (int i = 0; i < l.Count; i++) if (!before[i] && l[i].Live) Activated(l[i]);
		}
		internal static void ActivateTree(GameObject go)
		{
			List<GameObject> l = new List<GameObject>();
			Gather(go.transform, l);
			foreach (GameObject g in l) if (g.Live) Activated(g);
		}
		static void Activated(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (go.Live) Wake(c);
		}
		static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabledFlag)) Disable(c);
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
			}
		}
		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) CallMessage(c, "Awake");
			}
			if (c.owner.Live && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabledFlag)) Enable(c);
		}
		internal static void Enable(Component c)
		{
			c.EngineEnable();
			if (c is MonoBehaviour) CallMessage(c, "OnEnable");
		}
		internal static void Disable(Component c)
		{
			if (c is MonoBehaviour) CallMessage(c, "OnDisable");
			c.EngineDisable();
		}

		internal static void ScheduleDestroy(Object o, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(o, Time.time + Math.Max(delay, 0f)));
		}
		static void RunDestroys()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (KeyValuePair<Object, float> d in doomed.ToArray())
					if (d.Value <= Time.time)
					{
						doomed.Remove(d);
						DestroyNow(d.Key);
						any = true;
					}
			}
			all.RemoveAll(g => g.destroyed);
		}
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
			GameObject go = o as GameObject;
			if (go != null)
			{
				List<GameObject> l = new List<GameObject>();
				Gather(go.transform, l);
				foreach (GameObject g in l) if (g.Live) Deactivated(g);
				foreach (GameObject g in l)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && c is MonoBehaviour && !c.destroyed) CallMessage(c, "OnDestroy");
				if (go.transform.par != null) go.transform.par.children.Remove(go.transform);
				foreach (GameObject g in l)
				{
					g.destroyed = true;
					foreach (Component c in g.components) { c.destroyed = true; Forget(c); }
				}
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp.owner.Live && comp.awoken && (!(comp is Behaviour) || ((Behaviour)comp).enabledFlag)) Disable(comp);
				if (comp.awoken && comp is MonoBehaviour) CallMessage(comp, "OnDestroy");
				comp.destroyed = true;
				comp.owner.components.Remove(comp);
				Forget(comp);
				return;
			}
			o.destroyed = true;
		}
		static void Forget(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			StopCoroutines(b);
			CancelInvoke(b);
		}

		// ---- level loads ----
		internal static void QueueLoad(string name, bool additive) { loads.Add(new KeyValuePair<string, bool>(name, additive)); }
		static void RunLoads()
		{
			while (loads.Count > 0)
			{
				KeyValuePair<string, bool> l = loads[0];
				loads.RemoveAt(0);
				if (!l.Value)
				{
					foreach (GameObject go in all.ToArray())
						if (!go.destroyed && !go.isAsset && go.transform.par == null && !go.keepOnLoad) DestroyNow(go);
					all.RemoveAll(g => g.destroyed);
				}
				log("[load] " + l.Key);
				Application.loadedLevelName = l.Key;
				if (sceneLoader == null) Debug.LogError("No scene loader for level '" + l.Key + "'");
				else
				{
					// No OnLevelWasLoaded message follows the scene loader here. Unity 4 sends
					// that message to the loaded scene's scripts after a level finishes loading.
					try { sceneLoader(l.Key); }
					catch (Exception e) { LogException(e); }
				}
			}
		}

		// ---- messages ----
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// A method of that name in the type or its bases, whatever its visibility; prefers one taking argc parameters.
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			MethodInfo any = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
					if (m.GetParameters().Length == argc) { found = m; break; }
					if (any == null) any = m;
				}
			found = found ?? any;
			methods[key] = found;
			return found;
		}

		internal static object CallMessage(Component target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			return m == null || m.GetParameters().Length != 0 ? null : Call(target, m, null);
		}

		internal static object Call(Component target, MethodInfo m, object value)
		{
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				object r = m.Invoke(m.IsStatic ? null : target, args);
				if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			string where = "";
			if (e.StackTrace != null)
			{
				string[] lines = e.StackTrace.Split('\n');
				for (int i = 0; i < lines.Length && i < 3; i++) where += " | " + lines[i].Trim();
			}
			Debug.LogError(e.GetType().Name + ": " + e.Message + where);
		}

		// SendMessage to every script of an active object that has the method; the count of receivers.
		internal static int Deliver(GameObject go, string name, object value)
		{
			if (!go.Live) return 0;
			int n = 0;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value != null ? 1 : 0);
				if (m == null) continue;
				n++;
				Call(c, m, value);
			}
			return n;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + delay });
		}
		static void CancelInvoke(MonoBehaviour owner)
		{
			foreach (Invocation i in invokes)
				if (i.owner == owner) i.cancelled = true;
			invokes.RemoveAll(i => i.cancelled);
		}
		static void RunInvokes()
		{
			List<Invocation> due = invokes.FindAll(i => i.time <= Time.time);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (Invocation i in due)
			{
				if (i.cancelled) continue;
				i.cancelled = true;
				if (i.owner.destroyed) continue;
				MethodInfo m = FindMethod(i.owner.GetType(), i.name, 0);
				if (m == null || m.GetParameters().Length != 0)
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.owner, m, null);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.owner.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			c.child = null; c.resumeTime = -1f; c.waitFrame = Time.frameCount;
			// Only WaitForSeconds and an unfinished Coroutine are handled specially. Any other
			// yielded value, including WaitForEndOfFrame and WaitForFixedUpdate, resumes in the
			// next frame's coroutine pass. Unity resumes WaitForEndOfFrame late in the same frame
			// instead.
			if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine && !((Coroutine)y).done) { c.child = (Coroutine)y; c.child.waiters.Add(c); }
		}
		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done && w.child == c && w.owner.owner.Live && !w.owner.destroyed) Step(w);
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.child != null) continue;
				if (c.resumeTime >= 0f ? Time.time >= c.resumeTime : Time.frameCount > c.waitFrame) Step(c);
			}
		}
		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner)) { c.done = true; coroutines.Remove(c); }
		}
	}
}
