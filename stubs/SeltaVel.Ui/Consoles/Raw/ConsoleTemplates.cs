// Replacement for the framework's ConsoleTemplates, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Raw
{
	/// <summary>Ready-made interpretters.</summary>
	public static class ConsoleTemplates
	{
		/// <summary>Sliders for numbers.</summary>
		public static class Numbers
		{
			public static SubjectiveFloatClampedWithBarFromMiddle<T> FromMiddle<T>(T subject, float min, float max, float step, float neutral, IVS<float, T> value, string displayString, Action<T, float> set, IToolTip toolTip = null)
			{
				return SubjectiveFloatClampedWithBarFromMiddle<T>.Quick(subject, min, max, step, neutral, value, displayString, set, toolTip);
			}
		}

		/// <summary>Sliders for the parts of vectors.</summary>
		public static class Vectors
		{
		}

		/// <summary>Other ready-made interpretters.</summary>
		public static class Misc
		{
		}
	}
}
