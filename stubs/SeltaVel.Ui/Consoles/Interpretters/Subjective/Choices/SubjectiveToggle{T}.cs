// Replacement for the framework's SubjectiveToggle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices
{
	/// <summary>An on/off choice about a subject, read and written through functions.</summary>
	public class SubjectiveToggle<T> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Name;

		public Action<T, bool> Set;

		public Func<T, bool, string> StateText;

		public Func<T, bool> Get;

		/// <summary>What a right click does, given the subject and the toggle's value at the time.</summary>
		public Action<T, bool> fnEffectRightClick;

		public SubjectiveToggle(T subject, IVS<string, T> name, IVS<IToolTip, T> toolTip, Action<T, bool> set, Func<T, bool, string> stateText, Func<T, bool> get, params string[] keys) : base(subject, toolTip, keys)
		{
			Name = name;
			Set = set;
			StateText = stateText;
			Get = get;
		}

		public SubjectiveToggle(T subject, Func<T, string> name, Func<T, IToolTip> toolTip, Action<T, bool> set, Func<T, bool, string> stateText, Func<T, bool> get, params string[] keys)
			: this(subject, M.m(name), toolTip == null ? null : M.m(toolTip), set, stateText, get, keys)
		{
		}

		/// <summary>A copy of another toggle.</summary>
		public SubjectiveToggle(SubjectiveToggle<T> other)
			: this(other.Subject, other.Name, other.ToolTip, other.Set, other.StateText, other.Get, other.Keys)
		{
		}

		public static SubjectiveToggle<T> Quick(T subject, string name, ToolTip toolTip, Action<T, bool> set, Func<T, bool> get)
		{
			return new SubjectiveToggle<T>(subject, M.m<T>(name), M.m<T>(toolTip), set, null, get);
		}

		public bool Value
		{
			get { return Get != null && Get(Subject); }
		}

		/// <summary>Flips the choice.</summary>
		public void Activate()
		{
			if (Set != null)
			{
				Set(Subject, !Value);
			}
		}

		protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			bool value = !Value;
			if (wordsInInputExcludingKey.Count > 0)
			{
				bool parsed;
				if (bool.TryParse(wordsInInputExcludingKey[0], out parsed))
				{
					value = parsed;
				}
			}
			if (apply && Set != null)
			{
				Set(Subject, value);
			}
			outcome = FormDisplayString();
			return true;
		}

		protected override string FormDisplayString()
		{
			string name = Name == null ? "" : Name.GetFromSubject(Subject);
			return StateText == null ? name : name + " " + StateText(Subject, Value);
		}

		public Action<T> MouseOverFunction;
	}
}
