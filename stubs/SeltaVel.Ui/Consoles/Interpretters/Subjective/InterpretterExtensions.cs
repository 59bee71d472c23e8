// Replacement for the framework's InterpretterExtensions, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective
{
	/// <summary>Fluent setting of interpretters: button.With(b =&gt; b.TextColor = ...).</summary>
	public static class InterpretterExtensions
	{
		/// <summary>Runs the setting on the interpretter and hands the interpretter back.</summary>
		public static TI With<TI>(this TI interpretter, Action<TI> set) where TI : InterpretterAbstract
		{
			if (set != null)
			{
				set(interpretter);
			}
			return interpretter;
		}
	}
}
