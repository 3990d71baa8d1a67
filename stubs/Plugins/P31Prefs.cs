// Stand-in for the Prime31 prefs plugin: a key-value store kept in UnityEngine.PlayerPrefs' store.
// A dictionary is saved as one string value, a line per entry: key, a type letter, the value.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class P31Prefs {
	public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

	public static void setDictionary(string key, Hashtable dict) {
		StringBuilder sb = new StringBuilder();
		foreach (DictionaryEntry e in dict) {
			object v = e.Value;
			char t = v is bool ? 'b' : v is int ? 'i' : v is long ? 'l' : v is float ? 'f' : v is double ? 'd' : 's';
			sb.Append(e.Key).Append('\t').Append(t).Append('\t')
				.Append(Convert.ToString(v, CultureInfo.InvariantCulture)).Append('\n');
		}
		PlayerPrefs.SetString(key, sb.ToString());
	}

	// null when nothing was saved under the key
	public static Hashtable getDictionary(string key) {
		if (!PlayerPrefs.HasKey(key)) return null;
		Hashtable dict = new Hashtable();
		foreach (string line in PlayerPrefs.GetString(key).Split('\n')) {
			string[] p = line.Split('\t');
			if (p.Length < 3) continue;
			CultureInfo c = CultureInfo.InvariantCulture;
			switch (p[1]) {
			case "b": dict[p[0]] = bool.Parse(p[2]); break;
			case "i": dict[p[0]] = int.Parse(p[2], c); break;
			case "l": dict[p[0]] = long.Parse(p[2], c); break;
			case "f": dict[p[0]] = float.Parse(p[2], c); break;
			case "d": dict[p[0]] = double.Parse(p[2], c); break;
			default: dict[p[0]] = p[2]; break;
			}
		}
		return dict;
	}
}
