// Replacement for the framework's SubjectiveColorChanger, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective
{
	/// <summary>A colour of a subject that a colour pop-up changes.</summary>
	public class SubjectiveColorChanger<T> : SubjectiveInterpretter<T>
	{
		public Func<T, string> Name;

		public Func<T, Color> Get;

		public Action<T, Color> Set;

		/// <summary>Whether the colour may be changed now.</summary>
		public Func<T, bool> DoSomething;

		public SubjectiveColorChanger(T subject, Func<T, string> name, Func<T, IToolTip> toolTip, Func<T, Color> get, Action<T, Color> set, params string[] keys)
			: base(subject, toolTip == null ? null : M.m(toolTip), keys)
		{
			Name = name;
			Get = get;
			Set = set;
		}

		public Color Value
		{
			get { return Get == null ? UnityEngine.Color.white : Get(Subject); }
			set
			{
				if (Set != null)
				{
					Set(Subject, value);
				}
			}
		}

		protected override string FormDisplayString()
		{
			return Name == null ? "" : Name(Subject);
		}
	}
}
