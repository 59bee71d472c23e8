// Replacement for the framework's SubjectiveColorDisplay, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective
{
	/// <summary>A swatch of a colour read from a subject, with its name.</summary>
	public class SubjectiveColorDisplay<T> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Name;

		public IVS<Color, T> DisplayColor;

		public SubjectiveColorDisplay(T subject, IVS<string, T> name, IVS<IToolTip, T> toolTip, IVS<Color, T> color = null, params string[] keys) : base(subject, toolTip, keys)
		{
			Name = name;
			DisplayColor = color;
		}

		public Color Value
		{
			get { return DisplayColor == null ? UnityEngine.Color.white : DisplayColor.GetFromSubject(Subject); }
		}

		protected override string FormDisplayString()
		{
			return Name == null ? "" : Name.GetFromSubject(Subject);
		}
	}
}
