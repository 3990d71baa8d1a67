// Stand-in for the Unity engine's Input (one pointer standing for mouse and touch, and keys), not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
	}

	public static class Input
	{
		static Vector3 pendingPos, pos, lastPos;
		static bool pendingPressed, pressed, wasPressed;
		static List<string> pendingKeys = new List<string>(), keysDown = new List<string>();

		// Host hooks (not Unity API): the pointer (kept until changed) and a key press (down in the next frame).
		public static void SetPointer(Vector3 screenPos, bool isPressed) { pendingPos = screenPos; pendingPressed = isPressed; }
		public static void PressKey(string key) { pendingKeys.Add(Norm(key)); }

		internal static void BeginFrame()
		{
			wasPressed = pressed; lastPos = pos;
			pressed = pendingPressed; pos = pendingPos;
			keysDown = pendingKeys; pendingKeys = new List<string>();
		}
		internal static void ResetState()
		{
			pendingPos = pos = lastPos = Vector3.zero;
			pendingPressed = pressed = wasPressed = false;
			pendingKeys.Clear(); keysDown.Clear();
		}
		static string Norm(string key)
		{
			KeyCode k;
			if (key.Length == 1 && char.IsDigit(key[0])) return ("Alpha" + key).ToLowerInvariant();
			if (System.Enum.TryParse(key, true, out k)) return k.ToString().ToLowerInvariant();
			return key.ToLowerInvariant();
		}

		public static Vector3 mousePosition { get { return pos; } }
		/// <summary>
		/// Only button 0 is ever reported here, unlike Unity, which also reports the right and
		/// middle mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }

		public static int touchCount { get { return pressed || wasPressed ? 1 : 0; } }
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new Touch[] { Current() }; } }
		static Touch Current()
		{
			Touch t = new Touch();
t.position = pos;
			t.phase = !wasPressed ? TouchPhase.Began : !pressed ? TouchPhase.Ended
				: pos != lastPos ? TouchPhase.Moved : TouchPhase.Stationary;
			return t;
		}

		/// <summary>
		/// A name that is not a known key gives false in this stub, unlike Unity, which throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetKeyDown(string name) { return keysDown.Contains(Norm(name)); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
	}
}
