// The host: what Unity's player did around the game. It builds scenes through the game's SceneLoader,
// runs frames and turns typed commands into input. Tests drive the game through the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host {
	const string Usage = "commands: frames N | wait SECONDS | swipe up|down|left|right | tap [NAME | X Y] | slide NAME VALUE | key K | load SCENE | look [PART] | quit";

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
			if (Direction(arg) != Vector2.zero) { Swipe(arg); return true; }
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

	// A press at the screen's centre dragged 360 pixels over four frames, then released.
	public static void Swipe(string dir) {
		Vector2 d = Direction(dir);
		Vector3 c = Centre();
		for (int i = 0; i <= 4; i++) {
			Input.SetPointer(c + new Vector3(d.x, d.y, 0) * (90f * i), true);
			EngineHost.Frame();
		}
		Input.SetPointer(c + new Vector3(d.x, d.y, 0) * 360f, false);
		EngineHost.Frame();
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

	// Each active object whose name holds PART and that shows something: its text, or that it is drawn.
	public static List<string> Look(string part) {
		List<string> lines = new List<string>();
		foreach (GameObject go in EngineHost.SceneObjects()) {
			if (!go.active || go.name.IndexOf(part ?? "", StringComparison.OrdinalIgnoreCase) < 0) continue;
			Renderer r = go.renderer;
			SpriteText t = go.GetComponent<SpriteText>();
			if (t && t.enabled && t.Text != "" && (!r || r.enabled))
				lines.Add(go.name + ": " + t.Text.Replace("\n", " | "));
			else if (r && r.enabled)
				lines.Add(go.name + " (shown)");
		}
		return lines;
	}
}
