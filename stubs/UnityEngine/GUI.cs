// Stand-in for Unity's immediate-mode GUI: no pixels. Each frame's OnGUI calls are kept as the screen, one line
// per control with its rectangle in screen coordinates and its text or texture name; a click that falls inside a
// button's rectangle makes it return true, a click on a slider moves it to that point, and the mouse wheel scrolls
// the scroll view under the mouse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		struct Area { public Vector2 offset; public Rect clip; }
		static readonly Stack<Area> areas = new Stack<Area>();
		static List<string> lines = new List<string>();
		static List<Rect> taking = new List<Rect>(), tookLast = new List<Rect>();
		static bool clickUsed;
		public static int depth { get; set; }

		internal static void Reset() { areas.Clear(); lines = new List<string>(); tookLast = new List<Rect>(); }
		internal static void BeginFrame()
		{
			areas.Clear();
			areas.Push(new Area { clip = new Rect(0, 0, Screen.width, Screen.height) });
			lines = new List<string>();
			taking = new List<Rect>();
			clickUsed = Input.clickButton != 0;
		}
		internal static List<string> EndFrame() { tookLast = taking; return lines; }
		/// <summary>Whether a point (GUI coordinates) lies on a control of the last frame's GUI, which takes the click from the world behind it.</summary>
		internal static bool Takes(Vector2 p) => tookLast.Exists(r => r.Contains(p));

		static Rect Abs(Rect r) { Vector2 o = areas.Peek().offset; return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }
		static Rect Clip(Rect a)
		{
			Rect c = areas.Peek().clip;
			float x = Math.Max(a.x, c.x), y = Math.Max(a.y, c.y);
			return new Rect(x, y, Math.Max(0, Math.Min(a.xMax, c.xMax) - x), Math.Max(0, Math.Min(a.yMax, c.yMax) - y));
		}
		static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		static bool Clicked(Rect abs)
		{
			if (clickUsed || !abs.Contains(Mouse) || !areas.Peek().clip.Contains(Mouse)) return false;
			clickUsed = true;
			return true;
		}
		static string Num(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
		static void Line(string kind, Rect r, string what)
		{
			if (kind != "Label" && kind != "Texture") taking.Add(kind.StartsWith("Window") || kind == "ScrollView" ? Clip(r) : r);
			string indent = new string(' ', 2 * (areas.Count - 1));
			lines.Add($"{indent}{kind} [{Num(r.x)},{Num(r.y)} {Num(r.width)}x{Num(r.height)}] {what}");
		}
		static string Quote(string text) => "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
		static string TexName(Texture t) => t == null ? "(none)" : t.name == "" ? "(texture)" : t.name;

		public static void Label(Rect r, string text) => Line("Label", Abs(r), Quote(text));
		public static void Label(Rect r, string text, GUIStyle style) => Label(r, text);
		public static void Box(Rect r, string text) => Line("Box", Abs(r), Quote(text));
		public static void DrawTexture(Rect r, Texture image) => Line("Texture", Abs(r), TexName(image));

		public static bool Button(Rect r, string text) => Button(r, text, (GUIStyle)null);
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Rect a = Abs(r);
			Line("Button", a, Quote(text) + (style != null && style.name != "" ? " (" + style.name + ")" : ""));
			return Clicked(a);
		}
		public static bool Button(Rect r, Texture image) => Button(r, image, null);
		public static bool Button(Rect r, Texture image, GUIStyle style)
		{
			Rect a = Abs(r);
			Line("Button", a, TexName(image));
			return Clicked(a);
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			Rect a = Abs(r);
			value = Mathf.Clamp(value, Math.Min(left, right), Math.Max(left, right));
			if (Clicked(a)) value = left + (right - left) * Mathf.Clamp01((Mouse.x - a.x) / a.width);
			Line("Slider", a, Num(value) + " (" + Num(left) + ".." + Num(right) + ")");
			return value;
		}

		public static Rect Window(int id, Rect r, WindowFunction func, string title) => Window(id, r, func, title, null);
		public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style)
		{
			Rect a = Abs(r);
			Line("Window " + id, a, Quote(title));
			areas.Push(new Area { offset = a.position, clip = Clip(a) });
			try { func(id); } finally { areas.Pop(); }
			return r;
		}
		public static void DragWindow(Rect r) { }

		/// <summary>A scroll view: the mouse wheel over it (the "Mouse ScrollWheel" axis, one notch 1 or -1) moves its view
		/// 40 pixels a notch, down for a negative turn, within the view's height.</summary>
		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view)
		{
			Rect a = Abs(r);
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if (wheel != 0 && Clip(a).Contains(Mouse)) scroll.y = Mathf.Clamp(scroll.y - 40 * wheel, 0, Math.Max(0, view.height - r.height));
			Line("ScrollView", a, "scrolled " + Num(scroll.x) + "," + Num(scroll.y));
			areas.Push(new Area { offset = a.position - view.position - scroll, clip = Clip(a) });
			return scroll;
		}
		public static void EndScrollView() { if (areas.Count > 1) areas.Pop(); }

		public static void BeginGroup(Rect r)
		{
			Rect a = Abs(r);
			areas.Push(new Area { offset = a.position, clip = Clip(a) });
		}
		public static void EndGroup() { if (areas.Count > 1) areas.Pop(); }
	}
}
