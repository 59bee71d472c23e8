// Replacement for the framework's StringToNumConversion, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>Text typed into a number box, read as a number with a fallback when it is not one.</summary>
	public class StringToNumConversion
	{
		public string Text { get; }

		public StringToNumConversion(string text)
		{
			Text = text ?? "";
		}

		public float ReturnIfSuccess(float fallback)
		{
			float value;
			return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		public double ReturnIfSuccess(double fallback)
		{
			double value;
			return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		public int ReturnIfSuccess(int fallback)
		{
			int value;
			return int.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		public ulong ReturnIfSuccess(ulong fallback)
		{
			ulong value;
			return ulong.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}
	}
}
