// Replacement for the framework's UiBar, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>A bar of a HUD element filled to a fraction read from the subject.</summary>
	public class UiBar<T> : UiSingleBase<T>
	{
		public IVS<string, T> Text;

		public IVS<float, T> Fraction;

		public string LastText { get; private set; }

		public float LastFraction { get; private set; }

		public UiBar()
		{
		}

		public UiBar(IVS<string, T> text)
		{
			Text = text;
		}

		public UiBar(IVS<string, T> text, IVS<float, T> fraction)
		{
			Text = text;
			Fraction = fraction;
		}

		public override void Draw(T subject)
		{
			LastText = Text == null ? "" : Text.GetFromSubject(subject);
			LastFraction = Fraction == null ? 0f : Mathf.Clamp01(Fraction.GetFromSubject(subject));
		}
	}
}
