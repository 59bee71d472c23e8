// Replacement for the framework's SubjectiveDoubleNubBar, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers
{
	/// <summary>A range between two nubs on a bar, about a subject.</summary>
	public class SubjectiveDoubleNubBar<T> : SubjectiveInterpretter<T>
	{
		public IVS<float, T> _min;

		public IVS<float, T> _max;

		public IVS<Vector2, T> _value;

		public Action<T, Vector2> Set;

		public IVS<string, T> DisplayString;

		public Func<float, string> Formatter;

		public SubjectiveDoubleNubBar(IVS<float, T> min, IVS<float, T> max, IVS<Vector2, T> value, T subject, IVS<string, T> displayString, Action<T, Vector2> set, Func<float, string> formatter = null, IVS<IToolTip, T> toolTip = null, params string[] keys) : base(subject, toolTip, keys)
		{
			_min = min;
			_max = max;
			_value = value;
			DisplayString = displayString;
			Set = set;
			Formatter = formatter;
		}

		public Vector2 Value
		{
			get { return _value == null ? Vector2.zero : _value.GetFromSubject(Subject); }
		}

		/// <summary>Writes a lower and upper value, kept within the range and in order.</summary>
		public void SetValue(float lower, float upper)
		{
			float min = _min == null ? 0f : _min.GetFromSubject(Subject);
			float max = _max == null ? 1f : _max.GetFromSubject(Subject);
			lower = Mathf.Clamp(lower, min, max);
			upper = Mathf.Clamp(upper, lower, max);
			if (Set != null)
			{
				Set(Subject, new Vector2(lower, upper));
			}
		}

		protected override string FormDisplayString()
		{
			Vector2 v = Value;
			string lower = Formatter != null ? Formatter(v.x) : v.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
			string upper = Formatter != null ? Formatter(v.y) : v.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
			string text = DisplayString == null ? "{0} - {1}" : DisplayString.GetFromSubject(Subject);
			return text.Replace("{0}", lower).Replace("{1}", upper);
		}
	}
}
