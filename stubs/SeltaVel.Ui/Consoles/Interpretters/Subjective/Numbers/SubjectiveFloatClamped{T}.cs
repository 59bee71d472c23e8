// Replacement for the framework's SubjectiveFloatClamped, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers
{
	/// <summary>A number about a subject held between a minimum and a maximum and moved in steps.</summary>
	public class SubjectiveFloatClamped<T> : SubjectiveInterpretter<T>
	{
		public IVS<float, T> _min;

		public IVS<float, T> _max;

		public IVS<float, T> _value;

		public IVS<float, T> _step;

		public IVS<string, T> DisplayString;

		public Action<T, float> Set;

		public Func<T, float, string> ValueToString;

		public bool DisplayTextBox = true;

		/// <summary>The box a value is typed into.</summary>
		public readonly NumberTextBox TextBox = new NumberTextBox();

		/// <summary>The box a value is typed into: typed values are rounded to the step unless told not to.</summary>
		public class NumberTextBox
		{
			public bool ForceRounding = true;
		}

		public SeltaVel.Ui.Consoles.Styles.StylePlus Fill;

		public SubjectiveFloatClamped(IVS<float, T> min, IVS<float, T> max, IVS<float, T> value, IVS<float, T> step, T subject, IVS<string, T> displayString, Action<T, float> set, Func<T, float, string> valueToString = null, IVS<IToolTip, T> toolTip = null, params string[] keys) : base(subject, toolTip, keys)
		{
			_min = min;
			_max = max;
			_value = value;
			_step = step;
			DisplayString = displayString;
			Set = set;
			ValueToString = valueToString;
		}

		public SubjectiveFloatClamped(IVS<float, T> min, IVS<float, T> max, IVS<float, T> value, IVS<float, T> step, T subject, IVS<string, T> displayString, Action<T, float> set, IVS<IToolTip, T> toolTip, params string[] keys)
			: this(min, max, value, step, subject, displayString, set, null, toolTip, keys)
		{
		}

		public float Min
		{
			get { return _min == null ? 0f : _min.GetFromSubject(Subject); }
		}

		public float Max
		{
			get { return _max == null ? 1f : _max.GetFromSubject(Subject); }
		}

		public float Value
		{
			get { return _value == null ? 0f : _value.GetFromSubject(Subject); }
		}

		/// <summary>Writes a value to the subject, clamped to the range and rounded to the step.</summary>
		public void SetValue(float value)
		{
			float step = _step == null ? 0f : _step.GetFromSubject(Subject);
			float clamped = Mathf.Clamp(value, Mathf.Min(Min, Max), Mathf.Max(Min, Max));
			if (step > 0f && TextBox.ForceRounding)
			{
				clamped = Min + Mathf.Round((clamped - Min) / step) * step;
				clamped = Mathf.Clamp(clamped, Mathf.Min(Min, Max), Mathf.Max(Min, Max));
			}
			if (Set != null)
			{
				Set(Subject, clamped);
			}
		}

		/// <summary>The tip may be given as a ToolTip or as its text.</summary>
		public static SubjectiveFloatClamped<T> Quick(T subject, float min, float max, float step, IVS<float, T> value, string displayString, Action<T, float> set, ToolTip toolTip = null)
		{
			return new SubjectiveFloatClamped<T>(M.m<T>(min), M.m<T>(max), value, M.m<T>(step), subject, M.m<T>(displayString), set, null, M.m<T>((IToolTip)toolTip));
		}

		protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			float value;
			if (wordsInInputExcludingKey.Count == 0 || !float.TryParse(wordsInInputExcludingKey[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
			{
				return false;
			}
			if (apply)
			{
				SetValue(value);
			}
			outcome = FormDisplayString();
			return true;
		}

		protected override string FormDisplayString()
		{
			string text = DisplayString == null ? "{0}" : DisplayString.GetFromSubject(Subject);
			string value = ValueToString != null ? ValueToString(Subject, Value) : Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			return text.Contains("{0}") ? text.Replace("{0}", value) : text;
		}

		public static SubjectiveFloatClamped<TS> Quick<TS>(TS subject, float min, float max, float step, IVS<float, TS> value, string displayString, Action<TS, float> set, ToolTip toolTip = null)
		{
			return new SubjectiveFloatClamped<TS>(M.m<TS>(min), M.m<TS>(max), value, M.m<TS>(step), subject, M.m<TS>(displayString), set, null, M.m<TS>((IToolTip)toolTip));
		}
	}
}
