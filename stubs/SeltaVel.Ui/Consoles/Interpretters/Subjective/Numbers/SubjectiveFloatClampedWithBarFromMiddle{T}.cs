// Replacement for the framework's SubjectiveFloatClampedWithBarFromMiddle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers
{
	/// <summary>A clamped number shown as a bar filled from a neutral value.</summary>
	public class SubjectiveFloatClampedWithBarFromMiddle<T> : SubjectiveFloatClamped<T>
	{
		public IVS<float, T> _neutral;

		public SubjectiveFloatClampedWithBarFromMiddle(IVS<float, T> min, IVS<float, T> max, IVS<float, T> value, IVS<float, T> step, IVS<float, T> neutral, T subject, IVS<string, T> displayString, Action<T, float> set, Func<T, float, string> valueToString = null, IVS<IToolTip, T> toolTip = null, params string[] options)
			: base(min, max, value, step, subject, displayString, set, valueToString, toolTip, options)
		{
			_neutral = neutral;
		}

		/// <summary>A slider for a number property of the subject; a variable property gives its own range.</summary>
		public static SubjectiveFloatClampedWithBarFromMiddle<T> Quick(T subject, System.Reflection.PropertyInfo property, Func<float, string> formatter)
		{
			Func<T, object> read = s => property.GetValue(s, null);
			return new SubjectiveFloatClampedWithBarFromMiddle<T>(
				M.m<T>(s => read(s) is SeltaVel.Core.Serialisation.Parameters.Prototypes.VarFloatClamp ? ((SeltaVel.Core.Serialisation.Parameters.Prototypes.VarFloatClamp)read(s)).Min : 0f),
				M.m<T>(s => read(s) is SeltaVel.Core.Serialisation.Parameters.Prototypes.VarFloatClamp ? ((SeltaVel.Core.Serialisation.Parameters.Prototypes.VarFloatClamp)read(s)).Max : 1f),
				M.m<T>(s => read(s) is SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> ? ((SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>)read(s)).Us : Convert.ToSingle(read(s))),
				M.m<T>(0.01f),
				M.m<T>(s => read(s) is SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> ? ((SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>)read(s)).Initial : 0f),
				subject,
				M.m<T>(property.Name + " {0}"),
				(s, f) =>
				{
					SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> v = read(s) as SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>;
					if (v != null)
					{
						v.Us = f;
					}
					else if (property.CanWrite)
					{
						property.SetValue(s, f, null);
					}
				},
				formatter == null ? null : (Func<T, float, string>)((s, f) => formatter(f)));
		}

		/// <summary>A copy of another slider.</summary>
		public SubjectiveFloatClampedWithBarFromMiddle(SubjectiveFloatClampedWithBarFromMiddle<T> other)
			: this(other._min, other._max, other._value, other._step, other._neutral, other.Subject, other.DisplayString, other.Set, other.ValueToString, other.ToolTip, other.Keys)
		{
		}

		public float Neutral
		{
			get { return _neutral == null ? 0f : _neutral.GetFromSubject(Subject); }
		}

		public new static SubjectiveFloatClampedWithBarFromMiddle<T> Quick(T subject, float min, float max, float step, float neutral, IVS<float, T> value, string displayString, Action<T, float> set, IToolTip toolTip = null)
		{
			return new SubjectiveFloatClampedWithBarFromMiddle<T>(M.m<T>(min), M.m<T>(max), value, M.m<T>(step), M.m<T>(neutral), subject, M.m<T>(displayString), set, null, M.m<T>(toolTip));
		}

		public SubjectiveFloatClampedWithBarFromMiddle(Func<T, float> min, Func<T, float> max, Func<T, float> value, Func<T, float> step, Func<T, float> neutral, T subject, Func<T, string> displayString, Action<T, float> set, Func<T, float, string> valueToString, Func<T, IToolTip> toolTip, params string[] options)
			: this(M.m(min), M.m(max), M.m(value), M.m(step), M.m(neutral), subject, M.m(displayString), set, valueToString, toolTip == null ? null : M.m(toolTip), options)
		{
		}
	}
}
