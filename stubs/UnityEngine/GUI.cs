// A stand-in for the Unity engine (UnityEngine): the immediate-mode GUI. It draws nothing (no
// renderer); its controls answer Event.current as Unity's do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyle
	{
		private const int defaultFontSize = 12;

		public string name;
		public int fontSize;
		public float fixedWidth;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset border = new RectOffset();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			fixedWidth = other.fixedWidth;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			border = new RectOffset { left = other.border.left, right = other.border.right, top = other.border.top, bottom = other.border.bottom };
		}

		/// <summary>The style of that name.</summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }

		// Each character is half the font size wide; a line is 1.25 font sizes high.
		private float CharWidth { get { return (fontSize > 0 ? fontSize : defaultFontSize) / 2f; } }

		/// <summary>The widest word and the widest line.</summary>
		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			minWidth = 0;
			maxWidth = 0;
			foreach (string line in content.text.Split('\n')) {
				maxWidth = Math.Max(maxWidth, line.Length * CharWidth);
				foreach (string word in line.Split(' ')) {
					minWidth = Math.Max(minWidth, word.Length * CharWidth);
				}
			}
		}

		/// <summary>The height of the text wrapped at word boundaries to the width.</summary>
		public float CalcHeight(GUIContent content, float width)
		{
			int lines = 0;
			foreach (string line in content.text.Split('\n')) {
				lines++;
				float used = 0;
				foreach (string word in line.Split(' ')) {
					float w = word.Length * CharWidth;
					if (used > 0 && used + CharWidth + w > width) {
						lines++;
						used = w;
					} else {
						used += (used > 0 ? CharWidth : 0) + w;
					}
				}
			}
			return lines * CharWidth * 2.5f;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// This stub turns nothing here, while Unity's RotateAroundPivot changes GUI.matrix so that
		/// later controls are drawn and hit-tested rotated about the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class GUI
	{
		private static Rect? keyboardFocus;
		private static Stack<Vector2> outerMousePositions = new Stack<Vector2>();

		public static Color color { get; set; } = Color.white;

		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture2D image) { }
		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode, bool alphaBlend) { }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			// Returns true on any MouseUp inside the rect, wherever the press began. Unity's
			// button takes the hot control on a press inside it and clicks only when that same
			// press is released over it.
			return Is(EventType.MouseUp, position);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Is(EventType.MouseUp, position) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (Is(EventType.MouseDown, position) || Is(EventType.MouseDrag, position)) {
				value = leftValue + (Event.current.mousePosition.x - position.x) / position.width * (rightValue - leftValue);
			}
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			if (Is(EventType.MouseDown, position) || Is(EventType.MouseDrag, position)) {
				value = topValue + (Event.current.mousePosition.y - position.y) / position.height * (bottomValue - topValue);
			}
			return value;
		}

		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
		{
			return Typed(position, text, maxLength);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			return Typed(position, password, maxLength);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			if (Is(EventType.ScrollWheel, position)) {
				scrollPosition += Event.current.delta;
			}
			scrollPosition.x = Math.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
			scrollPosition.y = Math.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
			Vector2 mouse = Event.current.mousePosition;
			outerMousePositions.Push(mouse);
			Event.current.mousePosition = mouse - new Vector2(position.x, position.y) + scrollPosition;
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return BeginScrollView(position, scrollPosition, viewRect);
		}

		public static void EndScrollView()
		{
			Event.current.mousePosition = outerMousePositions.Pop();
		}

		private static bool Is(EventType type, Rect position)
		{
			return Event.current.type == type && position.Contains(Event.current.mousePosition);
		}

		// A press inside takes the keyboard focus and one elsewhere loses it; the focused control
		// takes each typed character, '\b' deleting the last one.
		private static string Typed(Rect position, string text, int maxLength)
		{
			Event e = Event.current;
			if (e.type == EventType.MouseDown) {
				if (position.Contains(e.mousePosition)) {
					// Focus is kept as the control's rect, so two fields with equal rects share
					// it, whereas Unity keeps keyboard focus by control ID.
					keyboardFocus = position;
				} else if (keyboardFocus.Equals(position)) {
					keyboardFocus = null;
				}
			}
			if (e.type == EventType.KeyDown && keyboardFocus.Equals(position)) {
				if (e.character == '\b') {
					return text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
				}
				if (text.Length < maxLength) {
					return text + e.character;
				}
			}
			return text;
		}
	}
}
