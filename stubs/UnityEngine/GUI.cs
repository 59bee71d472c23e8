// Stand-in for the engine's GUI, written from its callers: lays out nothing; a button or toggle is clicked when a run
// asks for a click on a control of its text (Click; a picture's, by its tooltip): the next one drawn with that text
// answers as clicked, once. A
// button drawn at a rect also answers the frame the left mouse button goes down with the mouse inside it (in the
// GUI's coordinates: from the top left, through the GUI matrix and the groups begun), the first one drawn there. A text
// field answers a run's typing (Type): the next one drawn showing the given text returns the typed text, once. A control
// named with SetNextControlName (the next button, toggle or text field drawn takes the name) answers a click or typing
// asked for by its name as well. The control under the mouse, or the one a run clicks, sets tooltip to its tooltip as
// it is drawn (the frame loop clears it before each OnGUI); one a run clicks that has a tooltip answers the click the
// next frame that draws it, as the engine's does for a user who moves the mouse onto it and then clicks. The texts (and
// names) of the buttons and toggles drawn in the last frame are kept (Drawn), and those of the toggles drawn on
// (DrawnOn), so a run can look for one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		private static GUISkin s_Skin;
		private static string s_NextControlName;
		private static string s_Focused = "";
		private static string s_Click;
		private static readonly List<string> s_Drawn = new List<string>();
		private static readonly List<string> s_DrawnOn = new List<string>();
		private static int s_DrawnFrame;
		private static string s_TypeShown;
		private static string s_TypeText;
		private static int s_MouseTakenFrame = -1;
		private static int s_ClickHoveredFrame = -1;
		private static string s_ClickHoveredTip;
		private static int s_ClickHoveredPlace;
		private static readonly Stack<Vector2> s_Groups = new Stack<Vector2>();

		// Part of the stand-in with no engine counterpart: a run clicks the next button or toggle drawn with this text
		// (null takes a click back).
		public static void Click(string text)
		{
			s_Click = text;
			s_ClickHoveredFrame = -1;
		}

		// Part of the stand-in with no engine counterpart: true while a click asked for has not been taken.
		public static bool ClickPending
		{
			get { return s_Click != null; }
		}

		// Part of the stand-in with no engine counterpart: the texts of the buttons and toggles drawn in the last frame
		// that drew any, while it is the last or this frame.
		public static List<string> Drawn
		{
			get { return s_DrawnFrame >= Time.frameCount - 1 ? new List<string>(s_Drawn) : new List<string>(); }
		}

		// Part of the stand-in with no engine counterpart: the texts of the toggles drawn on in that frame.
		public static List<string> DrawnOn
		{
			get { return s_DrawnFrame >= Time.frameCount - 1 ? new List<string>(s_DrawnOn) : new List<string>(); }
		}

		// True once for the control a run clicks by its text or name (a disabled one takes no click); GUILayout's
		// controls ask it too.
		internal static bool Clicked(string text)
		{
			return Clicked(text, null);
		}

		private static bool Clicked(string text, string tip)
		{
			string name = TakeControlName();
			if (s_DrawnFrame != Time.frameCount)
			{
				s_Drawn.Clear();
				s_DrawnOn.Clear();
				s_DrawnFrame = Time.frameCount;
			}
			if (text != null)
			{
				s_Drawn.Add(text);
			}
			if (name != null)
			{
				s_Drawn.Add(name);
			}
			// A control hovered for a run's click stays under the mouse at its place in the drawing order, though its text
			// may change as it is hovered.
			bool hovered = s_ClickHoveredFrame != -1 && tip == s_ClickHoveredTip && s_Drawn.Count == s_ClickHoveredPlace;
			if (s_Click == null || (text != s_Click && name != s_Click && !hovered) || !enabled)
			{
				return false;
			}
			if (!string.IsNullOrEmpty(tip))
			{
				tooltip = tip;
				if (s_ClickHoveredFrame == -1)
				{
					s_ClickHoveredFrame = Time.frameCount;
					s_ClickHoveredTip = tip;
					s_ClickHoveredPlace = s_Drawn.Count;
				}
				if (s_ClickHoveredFrame == Time.frameCount)
				{
					return false;
				}
			}
			s_Click = null;
			return true;
		}

		// A content of a picture alone (an icon button) is clicked by its tooltip.
		internal static bool Clicked(GUIContent content)
		{
			return content != null && Clicked(TextOf(content), content.tooltip);
		}

		private static string TextOf(GUIContent content)
		{
			return content == null || string.IsNullOrEmpty(content.text) ? content?.tooltip : content.text;
		}

		// What a toggle showing the value returns (turned by a click); one drawn on is kept among those drawn on. GUILayout's
		// toggles ask it too.
		internal static bool Toggled(bool value, string text)
		{
			return Toggled(value, Clicked(text), text);
		}

		internal static bool Toggled(bool value, GUIContent content)
		{
			return Toggled(value, Clicked(content), TextOf(content));
		}

		private static bool Toggled(bool value, bool clicked, string text)
		{
			if (value && text != null)
			{
				s_DrawnOn.Add(text);
			}
			return clicked ? !value : value;
		}

		// True once, the frame the left mouse button goes down, for the first enabled control drawn under the mouse.
		private static bool MousePressedIn(Rect position)
		{
			if (!enabled || !Input.GetMouseButtonDown(0) || s_MouseTakenFrame == Time.frameCount || !MouseIn(position))
			{
				return false;
			}
			s_MouseTakenFrame = Time.frameCount;
			return true;
		}

		// The control drawn at the position under the mouse (in the GUI's coordinates) shows the content's tooltip.
		private static void Hover(Rect position, GUIContent content)
		{
			if (content != null && !string.IsNullOrEmpty(content.tooltip) && MouseIn(position))
			{
				tooltip = content.tooltip;
			}
		}

		private static bool MouseIn(Rect position)
		{
			Vector3 mouse = matrix.inverse.MultiplyPoint3x4(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0f));
			Vector2 offset = s_Groups.Count > 0 ? s_Groups.Peek() : Vector2.zero;
			return position.Contains(new Vector2(mouse.x - offset.x, mouse.y - offset.y));
		}

		// Part of the stand-in with no engine counterpart: a run types the text into the next text field drawn showing
		// the shown text (null takes it back).
		public static void Type(string shown, string text)
		{
			s_TypeShown = shown;
			s_TypeText = text;
		}

		// Part of the stand-in with no engine counterpart: true while typing asked for has not been taken.
		public static bool TypePending
		{
			get { return s_TypeShown != null; }
		}

		// The name set for the control drawn now, taken so that it names no other.
		private static string TakeControlName()
		{
			string name = s_NextControlName;
			s_NextControlName = null;
			return name;
		}

		// The text a text field drawn showing this text (or of the name asked for) returns; GUILayout's fields ask it too.
		internal static string Typed(string text)
		{
			string name = TakeControlName();
			if (s_TypeShown == null || ((text ?? "") != s_TypeShown && name != s_TypeShown) || !enabled)
			{
				return text;
			}
			s_TypeShown = null;
			changed = true;
			return s_TypeText;
		}

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
				{
					s_Skin = ScriptableObject.CreateInstance<GUISkin>();
				}
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void SetNextControlName(string name)
		{
			s_NextControlName = name;
		}

		public static string GetNameOfFocusedControl()
		{
			return s_Focused;
		}

		public static void FocusControl(string name)
		{
			s_Focused = name ?? "";
		}

		public static void UnfocusWindow()
		{
		}

		public static void BeginGroup(Rect position)
		{
			Vector2 offset = s_Groups.Count > 0 ? s_Groups.Peek() : Vector2.zero;
			s_Groups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
		}

		public static void BeginGroup(Rect position, GUIStyle style)
		{
			BeginGroup(position);
		}

		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			BeginGroup(position);
		}

		public static void EndGroup()
		{
			if (s_Groups.Count > 0)
			{
				s_Groups.Pop();
			}
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return clientRect;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			return clientRect;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content)
		{
			return clientRect;
		}

		public static void DragWindow()
		{
		}

		public static void DragWindow(Rect position)
		{
		}

		public static void BringWindowToFront(int windowID)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
		}

		public static string TextField(Rect position, string text)
		{
			return Typed(text);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return Typed(text);
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			return Typed(text);
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			return Typed(text);
		}

		public static string TextArea(Rect position, string text)
		{
			return Typed(text);
		}

		public static string TextArea(Rect position, string text, GUIStyle style)
		{
			return Typed(text);
		}

		public static string PasswordField(Rect position, string password, char maskChar)
		{
			return Typed(password);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
		{
			return value;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			return value;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			return value;
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			return value;
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style)
		{
			return value;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void EndScrollView(bool handleScrollWheel)
		{
		}

		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			return selected;
		}

		public static int Toolbar(Rect position, int selected, GUIContent[] contents)
		{
			return selected;
		}

		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			return selected;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			return selected;
		}

		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount)
		{
			return selected;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			return selected;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Label(Rect position, GUIContent content)
		{
			Hover(position, content);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Hover(position, content);
		}

		public static void Label(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, Texture image, GUIStyle style)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
		}

		public static void Box(Rect position, GUIContent content)
		{
			Hover(position, content);
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			Hover(position, content);
		}

		public static void Box(Rect position, Texture image)
		{
		}

		public static void Box(Rect position, Texture image, GUIStyle style)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return Clicked(text) || MousePressedIn(position);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Clicked(text) || MousePressedIn(position);
		}

		public static bool Button(Rect position, GUIContent content)
		{
			Hover(position, content);
			return Clicked(content) || MousePressedIn(position);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Hover(position, content);
			return Clicked(content) || MousePressedIn(position);
		}

		public static bool Button(Rect position, Texture image)
		{
			return MousePressedIn(position);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return MousePressedIn(position);
		}

		public static bool RepeatButton(Rect position, string text)
		{
			return false;
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			return false;
		}

		public static bool RepeatButton(Rect position, GUIContent content)
		{
			return false;
		}

		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
		{
			return false;
		}

		public static bool RepeatButton(Rect position, Texture image)
		{
			return false;
		}

		public static bool RepeatButton(Rect position, Texture image, GUIStyle style)
		{
			return false;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Toggled(value, text);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Toggled(value, text);
		}

		public static bool Toggle(Rect position, bool value, GUIContent content)
		{
			Hover(position, content);
			return Toggled(value, content);
		}

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Hover(position, content);
			return Toggled(value, content);
		}

		public static bool Toggle(Rect position, bool value, Texture image)
		{
			return value;
		}

		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style)
		{
			return value;
		}
	}
}
