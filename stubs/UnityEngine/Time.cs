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
		// Float range: min and max inclusive.
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		// Int range: min inclusive, max exclusive.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("ERROR: " + (message == null ? "Null" : message.ToString())); }
	}
}
