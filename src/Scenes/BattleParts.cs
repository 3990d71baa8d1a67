using UnityEngine;

// Small builders the battle layout and its prefabs share: what the scene file held as plain objects.
// A child is parented before its components are added, so nothing wakes before its fields are set.
public static class BattleParts {
	public static GameObject Root(string name, Vector3 position) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		return go;
	}

	public static GameObject Node(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	public static Renderer Shown(GameObject go, bool enabled) {
		Renderer r = go.AddComponent<MeshRenderer>();
		r.material = new Material(Shader.Find("Diffuse")) { name = go.name };
		r.enabled = enabled;
		return r;
	}

	public static Renderer Quad(string name, GameObject parent, Vector3 localPosition, bool enabled) {
		return Shown(Node(name, parent, localPosition), enabled);
	}

	public static SpriteText Text(string name, GameObject parent, Vector3 localPosition, string text) {
		SpriteText t = Node(name, parent, localPosition).AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}

	// "walk:1:loop,landing:3" -> clips of those names and lengths (seconds); "loop" clips loop.
	public static Animation Clips(GameObject go, string clips) {
		Animation a = go.AddComponent<Animation>();
		foreach (string c in clips.Split(',')) {
			string[] p = c.Split(':');
			a.AddClip(new AnimationClip { name = p[0], length = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture),
				wrapMode = p.Length > 2 ? WrapMode.Loop : WrapMode.Default }, p[0]);
		}
		return a;
	}

	public static AudioClip Sound(string name) {
		return new AudioClip { name = name };
	}

	public static AudioClip[] Sounds(string prefix, int count) {
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) {
			clips[i] = Sound(prefix + (i + 1));
		}
		return clips;
	}

	public static AnimationCurve Curve(params float[] timeValue) {
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++) {
			keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
		}
		return new AnimationCurve(keys);
	}

	// A particle system of the old kind: emitter, animator (five colours, as the effects fade them) and renderer.
	public static ParticleEmitter Emitter(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = Node(name, parent, localPosition);
		ParticleEmitter e = go.AddComponent<ParticleEmitter>();
		e.emit = false;
		ParticleAnimator pa = go.AddComponent<ParticleAnimator>();
		pa.colorAnimation = new Color[] { Color.white, Color.yellow, Color.red, Color.gray, Color.clear };
		go.AddComponent<ParticleRenderer>();
		return e;
	}

	public static SquibSet Squib(string name, GameObject parent, int emitters) {
		GameObject go = Node(name, parent, Vector3.zero);
		ParticleEmitter[] es = new ParticleEmitter[emitters];
		for (int i = 0; i < emitters; i++) {
			es[i] = Emitter(name + "Particles" + i, go, Vector3.zero);
		}
		SquibSet s = go.AddComponent<SquibSet>();
		s.emitters = es;
		return s;
	}

	// A prefab (an asset: never woken, kept across loads) registered under a Resources path.
	public static GameObject Prefab(string path, string name) {
		GameObject go = EngineHost.NewPrefab(name);
		Resources.RegisterPrefab(path, go);
		return go;
	}

	// A prefab of a plain effect that deletes itself after lifeSpan seconds.
	public static GameObject Effect(string name, float lifeSpan, bool withSound) {
		GameObject go = Prefab("Battle/" + name, name);
		Shown(go, true);
		if (withSound) go.AddComponent<AudioSource>();
		go.AddComponent<SelfDelete>().lifeSpan = lifeSpan;
		return go;
	}
}
