// Replacement for the framework's SubjectiveDisplay, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective
{
	/// <summary>A line of text read from a subject.</summary>
	public class SubjectiveDisplay<T> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Text;

		public SubjectiveDisplay(T subject, IVS<string, T> text, IVS<IToolTip, T> toolTip = null, params string[] keys) : base(subject, toolTip, keys)
		{
			Text = text;
		}

		public SubjectiveDisplay(T subject, Func<T, string> text, Func<T, IToolTip> toolTip = null, params string[] keys)
			: this(subject, M.m(text), toolTip == null ? null : M.m(toolTip), keys)
		{
		}

		public static SubjectiveDisplay<T> Quick(T subject, IVS<string, T> text, string toolTip = null)
		{
			return new SubjectiveDisplay<T>(subject, text, string.IsNullOrEmpty(toolTip) ? null : M.m<T>(new ToolTip(toolTip)));
		}

		public static SubjectiveDisplay<T> Quick(T subject, Func<T, string> text, string toolTip = null)
		{
			return Quick(subject, M.m(text), toolTip);
		}

		protected override string FormDisplayString()
		{
			return Text == null ? "" : Text.GetFromSubject(Subject);
		}
	}
}
