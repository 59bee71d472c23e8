// Replacement for the framework's ColorBuilder, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Ui.Consoles.Builders
{
	/// <summary>Adds sliders for the parts of a colour to a segment.</summary>
	public class ColorBuilder
	{
		private readonly IScreenSegment _segment;

		public ColorBuilder(IScreenSegment segment)
		{
			_segment = segment;
		}

		/// <summary>Adds red, green, blue and alpha sliders (or hue, saturation, value and alpha) for the colour.</summary>
		public void RgbAdjust(VarColor color, bool useHsv = false)
		{
			string[] names = useHsv ? new[] { "Hue", "Saturation", "Value", "Alpha" } : new[] { "Red", "Green", "Blue", "Alpha" };
			for (int i = 0; i < 4; i++)
			{
				int part = i;
				_segment.AddInterpretter(new SubjectiveFloatClampedWithBar<VarColor>(M.m<VarColor>(0f), M.m<VarColor>(1f), M.m<VarColor>(c => GetPart(c.Us, part, useHsv)), M.m<VarColor>(0.01f), color, M.m<VarColor>(names[i] + " {0}"), (c, f) => c.Us = SetPart(c.Us, part, f, useHsv)));
			}
		}

		private static float GetPart(Color color, int part, bool useHsv)
		{
			if (useHsv && part < 3)
			{
				float h, s, v;
				Color.RGBToHSV(color, out h, out s, out v);
				return part == 0 ? h : part == 1 ? s : v;
			}
			return color[part];
		}

		private static Color SetPart(Color color, int part, float value, bool useHsv)
		{
			if (useHsv && part < 3)
			{
				float h, s, v;
				Color.RGBToHSV(color, out h, out s, out v);
				if (part == 0)
				{
					h = value;
				}
				else if (part == 1)
				{
					s = value;
				}
				else
				{
					v = value;
				}
				Color result = Color.HSVToRGB(h, s, v);
				result.a = color.a;
				return result;
			}
			color[part] = value;
			return color;
		}
	}
}
