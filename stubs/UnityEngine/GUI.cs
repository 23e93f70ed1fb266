// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUISkin, GUIStyle): nothing is drawn; each frame records
// what the scripts drew, and a pending click goes to the first control drawn under it. Written from the documented API.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight }

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public float fixedHeight;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle verticalScrollbarThumb = new GUIStyle();
	}

	// What one control drew in a frame: its kind, its rect on the screen, its text and its state.
	public class GUIRecord
	{
		public string kind, text, state;
		public Rect rect;
		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return string.Format(c, "{0} ({1:0},{2:0},{3:0},{4:0}) \"{5}\"{6}", kind, rect.x, rect.y, rect.width, rect.height,
				text.Replace("\n", "\\n"), state == null ? "" : " " + state);
		}
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		static GUISkin current = defaultSkin;
		static readonly Stack<Vector2> scrollOffsets = new Stack<Vector2>();
		static List<GUIRecord> drawing = new List<GUIRecord>();
		static Vector2? click;

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin { get { return current; } set { current = value ?? defaultSkin; } }

		// What the GUI drew in the last whole frame.
		public static List<GUIRecord> drawn { get; private set; } = new List<GUIRecord>();
		// A click at a GUI point (origin top left) for the next frame; typed text for the next text field drawn.
		public static Vector2? pendingClick;
		public static string pendingText;

		internal static void BeginFrame()
		{
			drawing = new List<GUIRecord>();
			click = pendingClick;
			pendingClick = null;
			scrollOffsets.Clear();
		}
		internal static void EndFrame() { drawn = drawing; click = null; }

		static Rect ToScreen(Rect r)
		{
			Vector2 offset = scrollOffsets.Count > 0 ? scrollOffsets.Peek() : Vector2.zero;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x + r.width, r.y + offset.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		static Rect Record(string kind, Rect r, string text, string state)
		{
			Rect screen = ToScreen(r);
			drawing.Add(new GUIRecord { kind = kind, rect = screen, text = text ?? "", state = state });
			return screen;
		}

		static bool Clicked(Rect screen)
		{
			if (click == null || !screen.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		static string Name(Texture image) { return image == null ? "" : image.name; }

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		/// <summary>
		/// The style argument is ignored in this stub and the record is the same as for the plain
		/// overload, unlike Unity, which lays out and draws the text with the given style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
		public static void Label(Rect position, Texture image) { Record("Label", position, Name(image), null); }
		public static void Box(Rect position, Texture image) { Record("Box", position, Name(image), null); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, Name(image), null); }

		public static bool Button(Rect position, string text)
		{
			return Clicked(Record("Button", position, text, null));
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Rect screen = Record("Toggle", position, text, null);
			GUIRecord record = drawing[drawing.Count - 1];
			if (Clicked(screen)) value = !value;
			record.state = value ? "on" : "off";
			return value;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			Rect screen = Record("Grid", position, string.Join("|", texts), null);
			GUIRecord record = drawing[drawing.Count - 1];
			if (click != null && screen.Contains(click.Value))
			{
				int rows = (texts.Length + xCount - 1) / xCount;
				int col = (int)((click.Value.x - screen.x) / (screen.width / xCount));
				int row = (int)((click.Value.y - screen.y) / (screen.height / rows));
				int cell = row * xCount + col;
				if (cell < texts.Length) { selected = cell; click = null; }
			}
			record.state = "selected " + selected;
			return selected;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect screen = Record("Slider", position, "", null);
			GUIRecord record = drawing[drawing.Count - 1];
			if (click != null && screen.Contains(click.Value))
			{
				value = leftValue + (click.Value.x - screen.x) / screen.width * (rightValue - leftValue);
				click = null;
			}
			record.state = value.ToString("0.00", CultureInfo.InvariantCulture);
			return value;
		}

		public static string TextField(Rect position, string text)
		{
			// The field's text changes only through pendingText in this stub, unlike Unity, where
			// it is edited by keyboard input while the field has focus.
			if (pendingText != null) { text = pendingText; pendingText = null; }
			Record("TextField", position, text, null);
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Record("ScrollView", position, "", null);
			Vector2 outer = scrollOffsets.Count > 0 ? scrollOffsets.Peek() : Vector2.zero;
			scrollOffsets.Push(new Vector2(outer.x + position.x - scrollPosition.x, outer.y + position.y - scrollPosition.y));
			// The scroll position is returned unchanged in this stub, unlike Unity, where dragging
			// the scrollbars or using the mouse wheel over the view gives a new position.
			return scrollPosition;
		}
		public static void EndScrollView() { if (scrollOffsets.Count > 0) scrollOffsets.Pop(); }
	}
}
