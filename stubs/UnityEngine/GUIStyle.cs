// Stand-in for the engine's GUIStyle, written from its callers: holds the look it is given and measures text
// roughly (half the font size a character, one line high).
using System;

namespace UnityEngine
{
	[Serializable]
	public sealed class GUIStyle
	{
		public GUIStyle()
		{
			name = "";
			normal = new GUIStyleState();
			hover = new GUIStyleState();
			active = new GUIStyleState();
			focused = new GUIStyleState();
			onNormal = new GUIStyleState();
			onHover = new GUIStyleState();
			onActive = new GUIStyleState();
			onFocused = new GUIStyleState();
			border = new RectOffset();
			margin = new RectOffset();
			padding = new RectOffset();
			overflow = new RectOffset();
		}

		public GUIStyle(GUIStyle other)
		{
			if (other == null)
			{
				other = new GUIStyle();
			}
			name = other.name;
			normal = new GUIStyleState(other.normal);
			hover = new GUIStyleState(other.hover);
			active = new GUIStyleState(other.active);
			focused = new GUIStyleState(other.focused);
			onNormal = new GUIStyleState(other.onNormal);
			onHover = new GUIStyleState(other.onHover);
			onActive = new GUIStyleState(other.onActive);
			onFocused = new GUIStyleState(other.onFocused);
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			clipping = other.clipping;
			imagePosition = other.imagePosition;
			contentOffset = other.contentOffset;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
		}

		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState hover { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState focused { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState onHover { get; set; }
		public GUIStyleState onActive { get; set; }
		public GUIStyleState onFocused { get; set; }
		public RectOffset border { get; set; }
		public RectOffset margin { get; set; }
		public RectOffset padding { get; set; }
		public RectOffset overflow { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; }
		public TextClipping clipping { get; set; }
		public ImagePosition imagePosition { get; set; }
		public Vector2 contentOffset { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; } = true;
		public bool stretchHeight { get; set; }

		/// <summary>
		/// Unity takes the line height from the font; here it is 1.2 times fontSize, or 1.2 times
		/// 13 when fontSize is zero or less, so fontSize 0 gives 15.6.
		/// </summary>
		public float lineHeight
		{
			get { return (fontSize > 0 ? fontSize : 13) * 1.2f; }
		}

		public Vector2 CalcSize(GUIContent content)
		{
			string text = content != null ? content.text ?? "" : "";
			float charWidth = (fontSize > 0 ? fontSize : 13) * 0.5f;
			float width = fixedWidth > 0f ? fixedWidth : text.Length * charWidth + padding.horizontal;
			float height = fixedHeight > 0f ? fixedHeight : lineHeight + padding.vertical;
			return new Vector2(width, height);
		}

		/// <summary>
		/// Unity wraps at word breaks; here lines = estimated width over usable width, rounded up:
		/// fontSize 10, 40 characters, no padding, width 80 gives 200/80, so 3 lines, height 36.
		/// </summary>
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0f)
			{
				return fixedHeight;
			}
			Vector2 size = CalcSize(content);
			int lines = 1;
			if (wordWrap && width > 0f)
			{
				lines = Math.Max(1, (int)Math.Ceiling((size.x - padding.horizontal) / Math.Max(1f, width - padding.horizontal)));
			}
			return lines * lineHeight + padding.vertical;
		}

		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			maxWidth = CalcSize(content).x;
			minWidth = wordWrap ? Math.Min(maxWidth, (fontSize > 0 ? fontSize : 13) * 0.5f + padding.horizontal) : maxWidth;
		}

		/// <summary>
		/// All three Draw overloads return without painting anything, where Unity draws the style's
		/// background and content into the rect.
		/// </summary>
		public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
		}

		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
		}

		public void Draw(Rect position, GUIContent content, int controlID)
		{
		}

		public static implicit operator GUIStyle(string str)
		{
			GUIStyle style = GUI.skin.GetStyle(str);
			return style;
		}

		public override string ToString()
		{
			return "GUIStyle '" + name + "'";
		}
	}
}
