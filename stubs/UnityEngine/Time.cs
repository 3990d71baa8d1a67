// Stand-in for the Unity engine's Time, Screen, Random and Debug, not the engine.
using System;

namespace UnityEngine
{
	public static class Time
	{
		// Simulated time: each frame lasts a fixed 1/30 s of real time.
		internal const float Step = 1f / 30f;
		static float scale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale
		{
			get { return scale; }
			set { if (value < 0f) Debug.LogError("Time.timeScale can't be negative"); else scale = value; }
		}
		internal static void Advance()
		{
			frameCount++;
			realtimeSinceStartup += Step;
			deltaTime = Step * scale;
			time += deltaTime;
		}
		internal static void ResetClock() { time = deltaTime = realtimeSinceStartup = 0f; frameCount = 0; scale = 1f; }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		static Screen() { width = 1024; height = 768; }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int seedValue;
		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		// Float range: min and max inclusive.
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		// Int range: min inclusive, max exclusive.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static Vector3 insideUnitSphere
		{
			get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.log(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log("ERROR: " + (message == null ? "Null" : message.ToString())); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { EngineHost.LogException(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
