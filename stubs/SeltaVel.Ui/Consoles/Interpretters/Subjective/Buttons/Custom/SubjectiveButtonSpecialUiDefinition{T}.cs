// Replacement for the framework's SubjectiveButtonSpecialUiDefinition, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Elements;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom
{
	/// <summary>A button about a subject drawn with a HUD button definition.</summary>
	public class SubjectiveButtonSpecialUiDefinition<T> : SubjectiveButton<T>
	{
		public IVS<UiDef, T> Definition;

		public IVS<bool, T> fnIsSelectedOverride;

		public SubjectiveButtonSpecialUiDefinition(T subject, IVS<IToolTip, T> tooptip, IVS<string, T> description, Action<T> fnEffectClick, IVS<UiDef, T> def, params string[] keys)
			: base(subject, M.m<T>(""), tooptip, description, fnEffectClick, keys)
		{
			Definition = def;
		}

		public SubjectiveButtonSpecialUiDefinition(T subject, IVS<IToolTip, T> tooptip, Action<T> fnEffectClick, IVS<UiDef, T> def)
			: this(subject, tooptip, null, fnEffectClick, def)
		{
		}

		public bool IsSelected
		{
			get
			{
				if (fnIsSelectedOverride != null)
				{
					return fnIsSelectedOverride.GetFromSubject(Subject);
				}
				UiDef def = Definition == null ? null : Definition.GetFromSubject(Subject);
				return def != null && def.Selected;
			}
		}
	}
}
