// Replacement for the framework's SubjectiveSaveMaker, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts
{
	/// <summary>A save slot: its name, a name to save under, and the save action.</summary>
	public class SubjectiveSaveMaker<T> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Name;

		public IVS<string, T> DefaultName;

		public Action<T, string> SetName;

		public Action<T> Save;

		public IVS<bool, T> HasSave;

		public SubjectiveSaveMaker(T subject, IVS<string, T> name, IVS<string, T> defaultName, Action<T, string> setName, Action<T> save, IVS<bool, T> hasSave, IVS<IToolTip, T> toolTip) : base(subject, toolTip)
		{
			Name = name;
			DefaultName = defaultName;
			SetName = setName;
			Save = save;
			HasSave = hasSave;
		}

		/// <summary>Saves under the given name.</summary>
		public void SaveAs(string name)
		{
			if (SetName != null)
			{
				SetName(Subject, name);
			}
			if (Save != null)
			{
				Save(Subject);
			}
		}

		protected override string FormDisplayString()
		{
			return Name == null ? "" : Name.GetFromSubject(Subject);
		}
	}
}
