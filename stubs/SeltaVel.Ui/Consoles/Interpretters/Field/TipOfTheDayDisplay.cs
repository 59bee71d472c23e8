// Replacement for the framework's TipOfTheDayDisplay, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Ui.Consoles.Interpretters.Field
{
	/// <summary>Shows one of the tips of the day, a different one each day.</summary>
	public class TipOfTheDayDisplay : InterpretterAbstract
	{
		public static readonly List<string> Tips = new List<string>();

		public string TipForToday
		{
			get { return Tips.Count == 0 ? "" : Tips[DateTime.Today.DayOfYear % Tips.Count]; }
		}

		protected override string FormDisplayString()
		{
			return TipForToday;
		}
	}
}
