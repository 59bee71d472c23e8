// Replacement for the framework's SubjectiveButtonDefaultProject, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Windows
{
	/// <summary>A button that makes the subject the default project.</summary>
	public class SubjectiveButtonDefaultProject<T> : SubjectiveButton<T>
	{
		public SubjectiveButtonDefaultProject(T subject, IVS<IToolTip, T> toolTip, IVS<string, T> description, Action<T> action, params string[] keys)
			: base(subject, M.m<T>("D"), toolTip, description, action, keys)
		{
		}
	}
}
