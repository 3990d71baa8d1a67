// Stand-in for the Unity engine's GameObject, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform tf;
		internal bool activeFlag = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		/// <summary>
		/// Any int is kept here, with no range check; Unity's layer property takes only 0 to 31 and
		/// logs an error for other values.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform)
			{
				tf = new Transform();
				tf.owner = this;
				this.components.Add(tf);
			}
			EngineHost.Register(this);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return activeFlag && (tf.par == null || tf.par.gameObject.activeInHierarchy); } }
		// Unity 4: the old property reads the state in the hierarchy and sets the object's own state.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		// In the running scene, awake and updated (assets never are).
		internal bool Live { get { return !destroyed && !isAsset && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			EngineHost.ChangeActivation(tf, delegate { activeFlag = value; });
		}
		public void SetActiveRecursively(bool state)
		{
			EngineHost.ChangeActivation(tf, delegate { SetFlagDeep(tf, state); });
		}
		static void SetFlagDeep(Transform t, bool state)
		{
			t.gameObject.activeFlag = state;
			foreach (Transform c in t.children) SetFlagDeep(c, state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (Live) EngineHost.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			int n = EngineHost.Deliver(this, methodName, value);
			if (n == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			int n = Broadcast(tf, methodName, parameter);
			if (n == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static int Broadcast(Transform t, string m, object p)
		{
			int n = EngineHost.Deliver(t.gameObject, m, p);
			foreach (Transform c in t.children.ToArray()) n += Broadcast(c, m, p);
			return n;
		}

		// Finds an active scene object by name, or by a path "A/B/C" through the hierarchy.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			int first = rooted ? 1 : 0;
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.name != parts[first] || (rooted && go.tf.par != null)) continue;
				Transform t = go.tf;
				for (int i = first + 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
