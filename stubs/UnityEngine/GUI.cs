// Stand-in for Unity's immediate-mode GUI (OnGUI): buttons, toggles and text fields answer the presses and typing that the host queues; labels are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Answers OnGUI calls from a press and a typed string that the host queues. BeginFrame makes
	/// them current, and Button, Toggle and even Label consume a press whose text equals theirs.
	/// Typed text replaces, whole, the value of the field after the last press, or of the first
	/// field if none is focused. EndFrame keeps unanswered input when nothing was drawn.
	/// </summary>
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Ignore = 11,
		Used = 12
	}

	public sealed class Event
	{
		static readonly Event s_Current = new Event();

		public EventType type { get; set; } = EventType.Repaint;
		public Vector2 delta { get; set; }
		public Vector2 mousePosition { get; set; }

		public static Event current { get { return s_Current; } }
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	public sealed class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public Font font { get; set; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
		public GUIStyle window = new GUIStyle();
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		internal static string s_PendingPress;
		internal static string s_PendingType;
		static string s_Press;
		static string s_Type;
		static bool s_FocusNext;
		static int s_Focused = -1;
		static int s_FieldIndex;
		static List<string> s_Labels = new List<string>();
		static GUISkin s_Skin;

		public static GUISkin skin { get { if (s_Skin == null) s_Skin = ScriptableObject.CreateInstance<GUISkin>(); return s_Skin; } set { s_Skin = value; } }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static List<Texture> DrawnTextures = new List<Texture>();

		internal static void Reset()
		{
			s_PendingPress = s_PendingType = s_Press = s_Type = null;
			s_FocusNext = false;
			s_Focused = -1;
			s_Labels = new List<string>();
			s_Skin = null;
			matrix = Matrix4x4.identity;
			DrawnTextures.Clear();
		}

		internal static void BeginFrame()
		{
			s_Press = s_PendingPress;
			s_Type = s_PendingType;
			s_PendingPress = s_PendingType = null;
			s_FieldIndex = 0;
			s_Labels = new List<string>();
			DrawnTextures.Clear();
		}

		internal static void EndFrame()
		{
			if (s_Labels.Count > 0 || s_FieldIndex > 0) { s_Press = null; s_Type = null; }
			// keep an unanswered press or text for the next frame when nothing was drawn
			if (s_Press != null && s_PendingPress == null) s_PendingPress = s_Press;
			if (s_Type != null && s_PendingType == null) s_PendingType = s_Type;
			Engine.GuiLabels = s_Labels;
		}

		static bool Pressed(string text)
		{
			if (text != null) s_Labels.Add(text);
			if (s_Press == null || text != s_Press) return false;
			s_Press = null;
			s_FocusNext = true;
			return true;
		}

		public static void Label(Rect position, string text) { Pressed(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Pressed(text); }
		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(text); }
		public static bool Toggle(Rect position, bool value, string text) { return Pressed(text) ? !value : value; }

		public static string TextField(Rect position, string text) { return Field(text, -1); }
		public static string TextField(Rect position, string text, int maxLength) { return Field(text, maxLength); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return Field(password, maxLength); }

		static string Field(string text, int maxLength)
		{
			int index = s_FieldIndex++;
			if (s_FocusNext) { s_Focused = index; s_FocusNext = false; }
			if (s_Type == null || (s_Focused >= 0 && s_Focused != index)) return text;
			s_Focused = index;
			string typed = s_Type;
			s_Type = null;
			if (maxLength >= 0 && typed.Length > maxLength) typed = typed.Substring(0, maxLength);
			return typed;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawnTextures.Add(image); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Pressed(text);
			func(id);
			return clientRect;
		}

		/// <summary>
		/// Gives the scroll position back unchanged, where Unity's scroll view would move it with
		/// drags or the wheel.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
