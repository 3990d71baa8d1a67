// The host: what Unity's player did around the game. It builds scenes through the game's SceneLoader,
// runs frames and turns typed commands into input. Tests drive the game through the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host {
	const string Usage = "commands: frames N | wait SECONDS | swipe up|down|left|right [...] | hold SECONDS | tap [NAME | X Y] | slide NAME VALUE | key K | load SCENE | look [PART] | quit";

	public static void Start(string firstScene) {
		EngineHost.sceneLoader = SceneLoader.Load;
		Application.LoadLevel(firstScene);
		EngineHost.Frame();
	}

	// One typed command; false on quit.
	public static bool Execute(string line) {
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		string arg = w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : "";
		int n;
		float f;
		switch (w[0].ToLowerInvariant()) {
		case "quit": return false;
		case "frames":
			if (int.TryParse(arg, out n)) { EngineHost.Frames(n); return true; }
			break;
		case "wait":
			if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { EngineHost.Wait(f); return true; }
			break;
		case "swipe":
			if (arg != "" && Array.TrueForAll(arg.Split(' '), d => Direction(d) != Vector2.zero)) { Swipe(arg); return true; }
			break;
		case "hold":
			if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { Hold(f); return true; }
			break;
		case "tap":
			if (!Tap(arg)) Console.WriteLine("no button " + arg);
			return true;
		case "slide":
			if (w.Length == 3 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
				Slide(w[1], f);
				return true;
			}
			break;
		case "key":
			if (arg != "") { Input.PressKey(arg); EngineHost.Frame(); return true; }
			break;
		case "load":
			if (arg != "") { Application.LoadLevel(arg); EngineHost.Frame(); return true; }
			break;
		case "look":
			foreach (string s in Look(arg)) Console.WriteLine(s);
			return true;
		}
		Console.WriteLine(Usage);
		return true;
	}

	static Vector2 Direction(string dir) {
		switch (dir.ToLowerInvariant()) {
		case "up": return new Vector2(0, 1);
		case "down": return new Vector2(0, -1);
		case "left": return new Vector2(-1, 0);
		case "right": return new Vector2(1, 0);
		}
		return Vector2.zero;
	}

	static Vector3 Centre() { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }

	// A press at the screen's centre dragged 360 pixels over four frames in each of the directions in
	// turn (one drag: "right down" turns), then released.
	public static void Swipe(string dirs) {
		LetGo();
		Vector3 p = Centre();
		Input.SetPointer(p, true);
		EngineHost.Frame();
		foreach (string dir in dirs.Split(' ')) {
			Vector2 d = Direction(dir);
			for (int i = 1; i <= 4; i++) {
				p += new Vector3(d.x, d.y, 0) * 90f;
				Input.SetPointer(p, true);
				EngineHost.Frame();
			}
		}
		Input.SetPointer(p, false);
		EngineHost.Frame();
	}

	// A press at the screen's centre held still for that many seconds; it is let go in the next frame.
	public static void Hold(float seconds) {
		LetGo();
		Input.SetPointer(Centre(), true);
		EngineHost.Wait(seconds);
		Input.SetPointer(Centre(), false);
	}

	// A press still held (after hold) is let go before a new one.
	static void LetGo() {
		if (Input.GetMouseButton(0)) EngineHost.Frame();
	}

	// The enabled T on an active object of that name (a control switched off takes no input).
	static T Find<T>(string name) where T : Behaviour {
		foreach (GameObject go in EngineHost.SceneObjects()) {
			if (!go.active || go.name != name) continue;
			T c = go.GetComponent<T>();
			if (c && c.enabled) return c;
		}
		return null;
	}

	// The button on the active object of that name; with no name, a press and release at the centre;
	// with "X Y", a press and release at that pixel (y from the bottom), for OnGUI controls.
	public static bool Tap(string name) {
		string[] xy = (name ?? "").Split(' ');
		float x = 0, y = 0;
		if (string.IsNullOrEmpty(name) || xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
			Vector3 p = string.IsNullOrEmpty(name) ? Centre() : new Vector3(x, y, 0);
			LetGo();
			Input.SetPointer(p, true);
			EngineHost.Frame();
			Input.SetPointer(p, false);
			EngineHost.Frame();
			return true;
		}
		UIButton3D b = Find<UIButton3D>(name);
		if (!b) return false;
		b.Tap();
		EngineHost.Frame();
		return true;
	}

	public static void Slide(string name, float v) {
		UISlider s = Find<UISlider>(name);
		if (s) s.Value = v;
		else Console.WriteLine("no slider " + name);
		EngineHost.Frame();
	}

	// Each active object whose name holds PART and that shows something: its text, or that it is drawn,
	// or (its name) that a clip plays on it; under it, where it is, the clips that play on it and whether
	// its particles emit. Then the game speed where not 1 and the texts OnGUI labels drew in the last
	// frame, where they hold PART.
	public static List<string> Look(string part) {
		part = part ?? "";
		List<string> lines = new List<string>();
		foreach (GameObject go in EngineHost.SceneObjects()) {
			if (!go.active || go.name.IndexOf(part, StringComparison.OrdinalIgnoreCase) < 0) continue;
			Renderer r = go.renderer;
			SpriteText t = go.GetComponent<SpriteText>();
			string clips = Clips(go.animation);
			if (t && t.enabled && t.Text != "" && (!r || r.enabled))
				lines.Add(go.name + ": " + t.Text.Replace("\n", " | "));
			else if (r && r.enabled)
				lines.Add(go.name + " (shown)");
			else if (clips != "")
				lines.Add(go.name);
			else
				continue;
			ParticleEmitter e = go.particleEmitter;
			lines.Add("  at " + go.transform.position + clips + (!e ? "" : e.emit ? "; particles emitting" : "; particles off"));
		}
		List<string> more = new List<string>();
		if (Time.timeScale != 1f) more.Add("game speed " + Number(Time.timeScale));
		foreach (string label in GUI.drawnLabels) more.Add("label: " + label);
		lines.AddRange(more.FindAll(l => l.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0));
		return lines;
	}

	// The clips that play on an animation, with their speed where not 1.
	static string Clips(Animation a) {
		string clips = "";
		if (a && a.enabled)
			foreach (AnimationState s in a)
				if (s.enabled) clips += "; plays " + s.name + (s.speed != 1f ? " at speed " + Number(s.speed) : "");
		return clips;
	}

	static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
}
