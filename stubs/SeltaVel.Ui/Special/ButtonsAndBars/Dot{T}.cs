// Replacement for the framework's Dot, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Special.ButtonsAndBars
{
	/// <summary>A small clickable mark over a thing in the world, with its letter and tip.</summary>
	public class Dot<T>
	{
		public readonly string Id;

		public IVS<string, T> Text;

		public IVS<IToolTip, T> ToolTip;

		public Action<T> OnLeftClick;

		public Action<T> OnRightClick;

		public ColorScheme Colors = ColorScheme.White;

		public IVS<bool, T> IsOkayToDisplay;

		public Dot(string id, IVS<string, T> text, IVS<IToolTip, T> toolTip)
		{
			Id = id;
			Text = text;
			ToolTip = toolTip;
		}

		public bool Displayed(T subject)
		{
			return IsOkayToDisplay == null || IsOkayToDisplay.GetFromSubject(subject);
		}

		/// <summary>Clicks the dot.</summary>
		public void LeftClick(T subject)
		{
			if (OnLeftClick != null)
			{
				OnLeftClick(subject);
			}
		}
	}
}
