// Replacement for the framework's SubjectiveButtonSpecialFavourite, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Windows
{
	/// <summary>A star button that marks the subject as a favourite.</summary>
	public class SubjectiveButtonSpecialFavourite<T> : SubjectiveButton<T>
	{
		public SubjectiveButtonSpecialFavourite(T subject, IVS<IToolTip, T> toolTip, IVS<string, T> description, Action<T> action, params string[] keys)
			: base(subject, M.m<T>("*"), toolTip, description, action, keys)
		{
		}
	}
}
