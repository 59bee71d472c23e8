// Replacement for the framework's ProTipSegment_BarWithTextOnIt, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A bar filled to a fraction, with text on it.</summary>
	public class ProTipSegment_BarWithTextOnIt : ProTipSegment
	{
		public int Width;

		public string Text;

		public float Fraction;

		public bool HideBar;

		public bool DefaultsOnEmpty;

		public Color FilledTint = Color.white;

		public Color FilledTextTint = Color.white;

		public ProTipSegment_BarWithTextOnIt(int width, string text, float fraction = 0f, bool hideBar = false, bool defaultsOnEmpty = false)
		{
			Width = width;
			Text = text ?? "";
			Fraction = Mathf.Clamp01(fraction);
			HideBar = hideBar;
			DefaultsOnEmpty = defaultsOnEmpty;
		}

		/// <summary>A bar whose text is the format filled with the fraction as a whole percentage.</summary>
		public static ProTipSegment_BarWithTextOnIt FormatToPercent(int width, string format, float fraction)
		{
			return new ProTipSegment_BarWithTextOnIt(width, string.Format(format ?? "{0}", Mathf.Round(fraction * 100f)), fraction);
		}

		public ProTipSegment_BarWithTextOnIt(string text, float fraction, bool hideBar = false)
			: this(SegmentTipMaxWidth, text, fraction, hideBar)
		{
		}

		public override string GetText()
		{
			return Text;
		}
	}
}
