// Replacement for the framework's SubjectiveFloatClampedWithBar, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers
{
	/// <summary>A clamped number shown as a bar.</summary>
	public class SubjectiveFloatClampedWithBar<T> : SubjectiveFloatClamped<T>
	{
		public SubjectiveFloatClampedWithBar(IVS<float, T> min, IVS<float, T> max, IVS<float, T> value, IVS<float, T> step, T subject, IVS<string, T> displayString, Action<T, float> set, Func<T, float, string> valueToString = null, IVS<IToolTip, T> toolTip = null, params string[] keys)
			: base(min, max, value, step, subject, displayString, set, valueToString, toolTip, keys)
		{
		}

		public SubjectiveFloatClampedWithBar(IVS<float, T> min, IVS<float, T> max, IVS<float, T> value, IVS<float, T> step, T subject, IVS<string, T> displayString, Action<T, float> set, IVS<IToolTip, T> toolTip, params string[] keys)
			: base(min, max, value, step, subject, displayString, set, null, toolTip, keys)
		{
		}

		public new static SubjectiveFloatClampedWithBar<T> Quick(T subject, float min, float max, float step, IVS<float, T> value, string displayString, Action<T, float> set, IToolTip toolTip = null)
		{
			return new SubjectiveFloatClampedWithBar<T>(M.m<T>(min), M.m<T>(max), value, M.m<T>(step), subject, M.m<T>(displayString), set, null, M.m<T>(toolTip));
		}
	}
}
