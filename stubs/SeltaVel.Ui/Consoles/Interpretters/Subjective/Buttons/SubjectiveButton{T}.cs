// Replacement for the framework's SubjectiveButton, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons
{
	/// <summary>A button about a subject; its action gets the subject when the button is activated,
	/// which the stand-in GUI only does through Activate.</summary>
	public class SubjectiveButton<T> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Name;

		public IVS<string, T> Description;

		public Action<T> Action;

		public SubjectiveButton(T subject, IVS<string, T> name, IVS<IToolTip, T> toolTip, IVS<string, T> description, Action<T> action, params string[] keys) : base(subject, toolTip, keys)
		{
			Name = name;
			Description = description;
			Action = action;
		}

		public SubjectiveButton(T subject, IVS<string, T> name, IVS<IToolTip, T> toolTip, Action<T> action, params string[] keys)
			: this(subject, name, toolTip, null, action, keys)
		{
		}

		public SubjectiveButton(T subject, Func<T, string> name, Func<T, IToolTip> toolTip, Func<T, string> description, Action<T> action, params string[] keys)
			: this(subject, M.m(name), toolTip == null ? null : M.m(toolTip), description == null ? null : M.m(description), action, keys)
		{
		}

		public SubjectiveButton(T subject, Func<T, string> name, IToolTip toolTip, Func<T, string> description, Action<T> action, params string[] keys)
			: this(subject, M.m(name), M.m<T>(toolTip), description == null ? null : M.m(description), action, keys)
		{
		}

		public static SubjectiveButton<T> Quick(T subject, string name, ToolTip toolTip, Action<T> action)
		{
			return new SubjectiveButton<T>(subject, M.m<T>(name), M.m<T>(toolTip), null, action);
		}

		/// <summary>Presses the button.</summary>
		public void Activate()
		{
			if (Action != null)
			{
				Action(Subject);
			}
		}

		protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			if (apply)
			{
				Activate();
			}
			outcome = FormDisplayString();
			return true;
		}

		protected override string FormDisplayString()
		{
			return Name == null ? "" : Name.GetFromSubject(Subject);
		}

		public Action<T> fnEffectRightClick;

		/// <summary>Right-clicks the button.</summary>
		public void RightClick()
		{
			if (fnEffectRightClick != null)
			{
				fnEffectRightClick(Subject);
			}
		}
	}
}
