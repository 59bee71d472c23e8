// Replacement for the framework's UiText, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>Text of a HUD element read from the subject.</summary>
	public class UiText<T> : UiSingleBase<T>
	{
		public IVS<string, T> Text;

		public readonly List<IUiSingleAdditional<T>> Extras = new List<IUiSingleAdditional<T>>();

		public string LastText { get; private set; }

		public UiText()
		{
		}

		public UiText(IVS<string, T> text, params IUiSingleAdditional<T>[] extras)
		{
			Text = text;
			Extras.AddRange(extras);
		}

		public override void Draw(T subject)
		{
			LastText = Text == null ? "" : Text.GetFromSubject(subject);
			foreach (IUiSingleAdditional<T> extra in Extras)
			{
				extra.Draw(subject);
			}
		}
	}
}
