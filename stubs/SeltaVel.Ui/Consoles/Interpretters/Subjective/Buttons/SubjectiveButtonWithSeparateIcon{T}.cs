// Replacement for the framework's SubjectiveButtonWithSeparateIcon, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons
{
	/// <summary>A button about a subject with an icon beside its text.</summary>
	public class SubjectiveButtonWithSeparateIcon<T> : SubjectiveButton<T>
	{
		public Texture2D Icon;

		public SubjectiveButtonWithSeparateIcon(T subject, IVS<string, T> name, IVS<IToolTip, T> toolTip, IVS<string, T> description, Action<T> action, Texture2D icon, params string[] keys)
			: base(subject, name, toolTip, description, action, keys)
		{
			Icon = icon;
		}

		public static SubjectiveButtonWithSeparateIcon<T> Quick(T subject, string name, Texture2D icon, IToolTip toolTip, Action<T> action)
		{
			return new SubjectiveButtonWithSeparateIcon<T>(subject, M.m<T>(name), M.m<T>(toolTip), null, action, icon);
		}
	}
}
