// Replacement for the framework's GUISliders, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>Immediate-mode sliders. On the stand-in GUI no slider is dragged, so each hands back its value, kept within its limits.</summary>
	public static class GUISliders
	{
		public static int DecimalPlaces = 1;

		public static float UpperMargin;

		public static float TotalWidthOfWindow = 400f;

		public static float TextWidth = 150f;

		public static float DisplaySlider(int id, string label, float value, float min, float max, NoLimitMode noLimit, IToolTip toolTip = null)
		{
			if (noLimit == NoLimitMode.None)
			{
				return Mathf.Clamp(value, min, max);
			}
			return value;
		}

		/// <summary>Shows a row of measurements.</summary>
		public static void DisplayMeasurements(int id, float[] values, int count, float min, float max)
		{
		}
	}
}
