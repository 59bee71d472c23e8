// Replacement for the framework's ConsoleStyles, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>The sizes and styles the console GUIs use.</summary>
	public class ConsoleStyles
	{
		public static ConsoleStyles Instance { get; } = new ConsoleStyles();

		public ConsoleStyle Styles = new SO_BuiltUi();

		public int FontSize = 14;

		public int BorderPixels = 4;

		public float HudKeyDimension = 32f;

		public float HudKeyButtonDimension = 28f;

		public float HudScale = 1f;

		/// <summary>The size of a HUD element of the given design size.</summary>
		public float HudSize(float design = 1f)
		{
			return design * HudScale;
		}

		/// <summary>The height of a HUD button of the given number of rows.</summary>
		public float HudButtonSize(int rows = 1)
		{
			return 48f * HudScale * rows;
		}

		/// <summary>The styles to copy from when a GUI wants its own.</summary>
		public ConsoleStyle Styler
		{
			get { return Styles; }
		}

		public float RimPlusBorderPixels
		{
			get { return BorderPixels * 2f; }
		}

		/// <summary>The height of a line in the usual styles.</summary>
		public float HeightOfCommonStyles
		{
			get { return FontSize * 2f; }
		}

		/// <summary>A rectangle of the given size placed on the screen as the position says.</summary>
		public Rect GetRect(RectPosition position, float width, float height)
		{
			float x = (Screen.width - width) / 2f;
			float y = BorderPixels;
			switch (position)
			{
				case RectPosition.TopLeft:
				case RectPosition.left:
					x = BorderPixels;
					break;
				case RectPosition.TopRight:
				case RectPosition.topRight:
				case RectPosition.right:
					x = Screen.width - width - BorderPixels;
					break;
				case RectPosition.BottomRightHand:
					x = Screen.width - width - BorderPixels;
					y = Screen.height - height - BorderPixels;
					break;
				case RectPosition.Middle:
				case RectPosition.Centre:
					y = (Screen.height - height) / 2f;
					break;
				case RectPosition.MiddleMiddleLow:
					y = Screen.height * 0.6f - height / 2f;
					break;
				case RectPosition.CenteredUnderBar:
					y = BorderPixels + HudKeyDimension;
					break;
			}
			return new Rect(x, y, width, height);
		}
	}
}
