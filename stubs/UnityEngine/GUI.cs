// Stand-in for the Unity engine's immediate-mode GUI and Gizmos, not the engine. Nothing is drawn; controls
// return the value they were given unless the pointer works them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public class GUISkin : ScriptableObject { }

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		// Host hook (not Unity API): the texts Label drew in the last frame.
		public static readonly List<string> drawnLabels = new List<string>();
		public static void Label(Rect position, string text) { drawnLabels.Add(text); }
		// A press inside a slider drags it to the pointer; a click inside a toggle flips it (GUI y runs from the top).
		static bool Pressed(Rect position, bool down)
		{
			Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return (down ? Input.GetMouseButtonDown(0) : Input.GetMouseButton(0)) && position.Contains(p);
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!Pressed(position, false)) return value;
			return Mathf.Lerp(leftValue, rightValue, (Input.mousePosition.x - position.x) / position.width);
		}
		public static bool Toggle(Rect position, bool value, string text) { return Pressed(position, true) ? !value : value; }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
