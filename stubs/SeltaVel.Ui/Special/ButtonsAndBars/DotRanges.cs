// Replacement for the framework's DotRanges, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ButtonsAndBars
{
	/// <summary>How far away the dots of things can be seen.</summary>
	public static class DotRanges
	{
		public const float BlockTypicalRange = 100f;

		public const float VehicleTypicalRange = 2000f;
	}
}
