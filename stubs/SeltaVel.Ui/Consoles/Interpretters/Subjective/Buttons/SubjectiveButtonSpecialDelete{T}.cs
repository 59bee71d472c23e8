// Replacement for the framework's SubjectiveButtonSpecialDelete, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons
{
	/// <summary>A delete button about a subject.</summary>
	public class SubjectiveButtonSpecialDelete<T> : SubjectiveButton<T>
	{
		public SubjectiveButtonSpecialDelete(T subject, IVS<IToolTip, T> toolTip, IVS<string, T> description, Action<T> action, params string[] keys)
			: base(subject, M.m<T>("X"), toolTip, description, action, keys)
		{
		}
	}
}
