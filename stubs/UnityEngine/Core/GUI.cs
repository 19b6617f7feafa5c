// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, GUIUtility, GUISkin, GUIStyle, Font). Records what is drawn each frame; the host supplies clicks and text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public bool wordWrap { get; set; }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; font = other.font; fontSize = other.fontSize; wordWrap = other.wordWrap; }
		/// <summary>
		/// This returns a new style on each call, whereas Unity hands back one shared instance.
		/// </summary>
		public static GUIStyle none => new GUIStyle { name = "none" };
		public static implicit operator GUIStyle(string str) => GUI.skin.GetStyle(str);
	}

	public class GUISkin : Object
	{
		public Font font { get; set; }
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
		public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
		public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
		public GUIStyle GetStyle(string styleName)
		{
			if (string.IsNullOrEmpty(styleName)) return GUIStyle.none;
			return new[] { box, button, label, textField, toggle, window }.Concat(customStyles).FirstOrDefault(s => string.Equals(s?.name, styleName, StringComparison.OrdinalIgnoreCase)) ?? GUIStyle.none;
		}
	}

	public enum EventType { MouseDown, MouseUp, Repaint, Layout }

	// The one GUI pass a frame lays out, takes the clicks and draws at once, so it is told as a layout event.
	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type => EventType.Layout;
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind; internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public static partial class GUI
	{
		public delegate void WindowFunction(int id);
		public struct Item
		{
			public string Kind, Text; public Rect Rect;
			public override string ToString() => $"[{Kind}] {Text}";
		}

		public static readonly List<Item> Drawn = new List<Item>();
		static readonly List<string> presses = new List<string>();
		static readonly List<int> pressesAt = new List<int>();
		static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
		static GUISkin _skin = new GUISkin();
		static string nextName;
		static int textFieldIndex;

		public static void PressButton(string label) => presses.Add(label);
		// Presses the control drawn at that place of Drawn (a toggle without a label of its own) when it is drawn next.
		public static void PressAt(int drawn) => pressesAt.Add(drawn);
		public static void SetText(string controlNameOrIndex, string value) => texts[controlNameOrIndex] = value;

		public static GUISkin skin { get => _skin; set => _skin = value ?? new GUISkin(); }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";

		internal static void BeginFrame() { Drawn.Clear(); textFieldIndex = 0; nextName = null; }
		internal static void Reset() { BeginFrame(); presses.Clear(); pressesAt.Clear(); texts.Clear(); _skin = new GUISkin(); matrix = Matrix4x4.identity; }

		internal static void Record(string kind, Rect rect, string text) => Drawn.Add(new Item { Kind = kind, Rect = rect, Text = text ?? "" });
		internal static bool Pressed(string label)
		{
			if (!enabled || !(presses.Remove(label ?? "") || pressesAt.Remove(Drawn.Count - 1))) return false;
			changed = true;
			return true;
		}
		internal static string Text(string value)
		{
			string key = nextName ?? "#" + textFieldIndex;
			textFieldIndex++; nextName = null;
			if (!enabled || !texts.TryGetValue(key, out var v)) return value;
			texts.Remove(key); changed = true;
			return v;
		}

		public static void SetNextControlName(string name) => nextName = name;
		public static void FocusControl(string name) { }
		public static void Box(Rect position, string text) => Record("box", position, text);
		/// <summary>
		/// The GUIStyle argument of this and the other overloads is ignored here, whereas Unity
		/// draws the control with it.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) => Record("box", position, text);
		public static void Label(Rect position, string text) => Record("label", position, text);
		public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, text);
		public static bool Button(Rect position, string text) { Record("button", position, text); return Pressed(text); }
		public static bool Button(Rect position, string text, GUIStyle style) => Button(position, text);
		public static bool Toggle(Rect position, bool value, string text) { Record("toggle", position, (value ? "[x] " : "[ ] ") + text); return Pressed(text) ? !value : value; }
		public static string TextField(Rect position, string text) { Record("textfield", position, text); return Text(text); }
		public static void DrawTexture(Rect position, Texture image) => Record("texture", position, image ? image.name : "");
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Record("window", clientRect, text); func(id); return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => Window(id, clientRect, func, text);
		/// <summary>
		/// This works the same as Window here; Unity also blocks input to the other controls while
		/// a modal window is open.
		/// </summary>
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) => Window(id, clientRect, func, text);
		/// <summary>
		/// Groups do nothing here; Unity offsets the rects inside a group by its position and clips
		/// them to it.
		/// </summary>
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			var p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.Translate(p) * Matrix4x4.Rotate(Quaternion.Euler(0, 0, angle)) * Matrix4x4.Translate(-p) * GUI.matrix;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) => new GUILayoutOption("width", width);
		public static GUILayoutOption Height(float height) => new GUILayoutOption("height", height);
		public static void BeginArea(Rect screenRect) => GUI.Record("area", screenRect, "");
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		/// <summary>
		/// This hands the position back unchanged, whereas Unity returns the new one after the user
		/// scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) => scrollPosition;
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) => scrollPosition;
		public static void EndScrollView() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		/// <summary>
		/// GUILayout controls are recorded with an empty rect and their options are ignored,
		/// whereas Unity works out each rect by automatic layout.
		/// </summary>
		public static void Label(string text, params GUILayoutOption[] options) => GUI.Record("label", Rect.zero, text);
		public static void Label(Texture image, params GUILayoutOption[] options) => GUI.Record("texture", Rect.zero, image ? image.name : "");
		public static void Box(string text, params GUILayoutOption[] options) => GUI.Record("box", Rect.zero, text);
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(Rect.zero, text);
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.Toggle(Rect.zero, value, text);
		public static string TextField(string text, params GUILayoutOption[] options) => GUI.TextField(Rect.zero, text);
		/// <summary>
		/// xCount is ignored here; Unity arranges the buttons in that many columns.
		/// </summary>
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				GUI.Record(i == selected ? "selected" : "button", Rect.zero, texts[i]);
				if (GUI.Pressed(texts[i])) selected = i;
			}
			return selected;
		}
	}
}
