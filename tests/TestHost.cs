// Shared test helper: each test starts as a new run of the game would, from its own prefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost {
	public static string PrefsFile;

	// A new prefs file (none saved yet), then Restart.
	public static void Fresh() {
		if (PrefsFile != null && File.Exists(PrefsFile)) File.Delete(PrefsFile);
		PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Environment.SetEnvironmentVariable("PREFS_FILE", PrefsFile);
		Restart();
	}

	// What starting the program again does: the game's statics back to their first values, the engine
	// emptied and the prefs read again from PREFS_FILE, scenes built by the game's SceneLoader.
	public static void Restart() {
		ResetStatics(typeof(SaveState).Assembly);
		EngineHost.Reset();
		EngineHost.sceneLoader = SceneLoader.Load;
	}

	static void ResetStatics(Assembly assembly) {
		foreach (Type t in assembly.GetTypes()) {
			if (t.ContainsGenericParameters) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (f.IsLiteral || f.IsInitOnly) continue;
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (t.TypeInitializer == null) continue;
			// Runs the field initializers again (reflection's Invoke skips a type initializer that has run).
			DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)rerun.CreateDelegate(typeof(Action)))();
		}
	}

	// Loads a scene the way the host does and runs `frames` more frames.
	public static void Load(string scene, int frames = 1) {
		Host.Execute("load " + scene);
		EngineHost.Frames(frames);
	}

	public static void Frames(int n) { EngineHost.Frames(n); }
	public static void Wait(float seconds) { EngineHost.Wait(seconds); }
	public static void Swipe(string dir) { Host.Swipe(dir); }
	public static bool Tap(string name) { return Host.Tap(name); }
	public static List<string> Look(string part) { return Host.Look(part); }
}
