// Stand-in for the Unity engine's PlayerPrefs: an in-memory store, saved to the file named by PREFS_FILE, not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;

		static Dictionary<string, object> Store { get { if (store == null) Reload(); return store; } }

		// Reads the store back from PREFS_FILE (empty when unset or missing).
		internal static void Reload()
		{
			store = new Dictionary<string, object>();
			string file = Environment.GetEnvironmentVariable("PREFS_FILE");
			if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") store[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") store[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else store[key] = v;
			}
		}
		static void Persist()
		{
			string file = Environment.GetEnvironmentVariable("PREFS_FILE");
			if (string.IsNullOrEmpty(file)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in store)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// In this stub every Set rewrites the whole PREFS_FILE at once. Unity instead keeps
		/// changes in memory and writes them to disk only on PlayerPrefs.Save or when the
		/// application quits.
		/// </summary>
		static void Set(string key, object value) { Store[key] = value; Persist(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
	}
}
