// Replacement for the framework's ProTipSegment_TextWithValue, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A label with its value beside it.</summary>
	public class ProTipSegment_TextWithValue : ProTipSegment
	{
		public int Width;

		public string Label;

		public string Value;

		public bool Adjustable;

		public float LeftLabelFraction;

		public ProTipSegment_TextWithValue(int width, string label, string value, bool adjustable = false, float leftLabelFraction = 0.5f)
		{
			Width = width;
			Label = label ?? "";
			Value = value ?? "";
			Adjustable = adjustable;
			LeftLabelFraction = leftLabelFraction;
		}

		public ProTipSegment_TextWithValue(int width, string label, float value, bool adjustable = false, float leftLabelFraction = 0.5f)
			: this(width, label, value.ToString(System.Globalization.CultureInfo.InvariantCulture), adjustable, leftLabelFraction)
		{
		}

		public ProTipSegment_TextWithValue(int width, string label, int value, bool adjustable = false, float leftLabelFraction = 0.5f)
			: this(width, label, value.ToString(System.Globalization.CultureInfo.InvariantCulture), adjustable, leftLabelFraction)
		{
		}

		public ProTipSegment_TextWithValue(int width, string label, object value, bool adjustable = false, float leftLabelFraction = 0.5f)
			: this(width, label, value == null ? "" : value.ToString(), adjustable, leftLabelFraction)
		{
		}

		public override string GetText()
		{
			return Label + " " + Value;
		}
	}
}
