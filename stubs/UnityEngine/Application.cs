// Stand-in for the Unity engine's Application, Resources and TextAsset, not the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		// Takes effect at the end of the frame: every object not kept by DontDestroyOnLoad goes, the scene is built.
		public static void LoadLevel(string name) { EngineHost.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { EngineHost.QueueLoad(name, true); }
		/// <summary>
		/// Only logs the URL to the debug log; no browser opens, unlike Unity, which opens the URL
		/// in the default browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[url] " + url); }
	}

	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static Dictionary<string, Object> registry = new Dictionary<string, Object>();
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".csv", ".bytes", ".xml", ".json" };

		// Host hook (not Unity API): a prefab that Load(path) returns.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			Transform.MarkAsset(prefab.transform);
			registry[path] = prefab;
		}
		internal static void ResetRegistry() { registry.Clear(); loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (registry.TryGetValue(path, out o) && !o.destroyed && systemTypeInstance.IsInstanceOfType(o)) return o;
			string key = systemTypeInstance.Name + ":" + path;
			if (loaded.TryGetValue(key, out o)) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			// Any Material path gives a new shaderless Material here, even with no such asset,
			// where Unity gives null.
			if (systemTypeInstance == typeof(Material))
				o = new Material((Shader)null) { name = name };
			else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) { o = new TextAsset(name, File.ReadAllBytes(file)); break; }
				}
			if (o != null) loaded[key] = o;
			return o;
		}
		public static void UnloadUnusedAssets() { }
	}
}
