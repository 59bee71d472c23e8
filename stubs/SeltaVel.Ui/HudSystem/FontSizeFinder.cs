// Replacement for the framework's FontSizeFinder, written from its callers.
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>
	/// Fits the font size of a style to a rectangle: the largest size, up to MaxSize, at which the
	/// content fits the width and height. The search starts from MaxSize each time, so a style
	/// shared by several labels grows again for a short text.
	/// </summary>
	public class FontSizeFinder
	{
		public const int MaxSize = 40;

		private readonly GUIStyle _style;

		public FontSizeFinder(GUIStyle style)
		{
			_style = style;
		}

		/// <summary>
		/// Sets the style's font size to the largest that fits and gives it (1 when none fits).
		/// </summary>
		public int FindSize(GUIContent content, float width, float height)
		{
			for (int size = MaxSize; size > 1; size--)
			{
				_style.fontSize = size;
				if (Fits(content, width, height))
				{
					return size;
				}
			}
			_style.fontSize = 1;
			return 1;
		}

		private bool Fits(GUIContent content, float width, float height)
		{
			if (_style.wordWrap)
			{
				return _style.CalcHeight(content, width) <= height;
			}
			Vector2 size = _style.CalcSize(content);
			return size.x <= width && size.y <= height;
		}
	}
}
