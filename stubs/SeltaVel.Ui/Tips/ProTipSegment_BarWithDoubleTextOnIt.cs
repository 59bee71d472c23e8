// Replacement for the framework's ProTipSegment_BarWithDoubleTextOnIt, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A bar filled to a fraction, with text at both ends.</summary>
	public class ProTipSegment_BarWithDoubleTextOnIt : ProTipSegment
	{
		public int Width;

		public string LeftText;

		public string RightText;

		public float Fraction;

		public float SecondFraction;

		public ProTipSegment_BarWithDoubleTextOnIt(int width, string leftText, string rightText, float fraction, float secondFraction = 0f)
		{
			Width = width;
			LeftText = leftText ?? "";
			RightText = rightText ?? "";
			Fraction = Mathf.Clamp01(fraction);
			SecondFraction = secondFraction;
		}

		public override string GetText()
		{
			return LeftText + " " + RightText;
		}
	}
}
