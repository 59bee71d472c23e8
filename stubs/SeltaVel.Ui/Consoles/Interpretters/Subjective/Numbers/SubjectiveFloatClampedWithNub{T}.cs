// Replacement for the framework's SubjectiveFloatClampedWithNub, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers
{
	/// <summary>A clamped number shown as a slider with a nub.</summary>
	public class SubjectiveFloatClampedWithNub<T> : SubjectiveFloatClamped<T>
	{
		public SubjectiveFloatClampedWithNub(IVS<float, T> min, IVS<float, T> max, IVS<float, T> value, IVS<float, T> step, T subject, IVS<string, T> displayString, Action<T, float> set, Func<T, float, string> valueToString = null, IVS<IToolTip, T> toolTip = null, params string[] keys)
			: base(min, max, value, step, subject, displayString, set, valueToString, toolTip, keys)
		{
		}

		public SubjectiveFloatClampedWithNub(IVS<float, T> min, IVS<float, T> max, IVS<float, T> value, IVS<float, T> step, T subject, IVS<string, T> displayString, Action<T, float> set, IVS<IToolTip, T> toolTip, params string[] keys)
			: base(min, max, value, step, subject, displayString, set, null, toolTip, keys)
		{
		}

		public new static SubjectiveFloatClampedWithNub<T> Quick(T subject, float min, float max, float step, IVS<float, T> value, string displayString, Action<T, float> set, IToolTip toolTip = null)
		{
			return new SubjectiveFloatClampedWithNub<T>(M.m<T>(min), M.m<T>(max), value, M.m<T>(step), subject, M.m<T>(displayString), set, null, M.m<T>(toolTip));
		}
	}
}
