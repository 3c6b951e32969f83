// A stand-in for the Unity engine (UnityEngine): the current event and the mouse input.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, ScrollWheel, Repaint }

	/// <summary>The event of this frame; the mouse position has its origin at the top left.</summary>
	public class Event
	{
		public static Event current { get; set; }

		public EventType type { get; set; }
		public EventType rawType { get { return type; } }
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }
		public char character { get; set; }
		public Vector2 delta { get; set; }
	}

	/// <summary>Set by Player.Frame from the frame's event; the position has its origin at the bottom left.</summary>
	public static class Input
	{
		private static HashSet<int> held = new HashSet<int>();
		private static int down = -1, up = -1;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return held.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return down == button; }
		public static bool GetMouseButtonUp(int button) { return up == button; }

		internal static void Set(Event e)
		{
			down = e.type == EventType.MouseDown ? e.button : -1;
			up = e.type == EventType.MouseUp ? e.button : -1;
			if (down >= 0) {
				held.Add(down);
			}
			if (up >= 0) {
				held.Remove(up);
			}
			mousePosition = new Vector3(e.mousePosition.x, Screen.height - e.mousePosition.y, 0);
		}
	}
}
