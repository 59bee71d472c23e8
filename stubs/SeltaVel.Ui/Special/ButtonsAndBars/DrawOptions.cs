// Replacement for the framework's DrawOptions, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ButtonsAndBars
{
	/// <summary>What is drawn this frame over things in the world.</summary>
	public class DrawOptions
	{
		public bool DrawDots = true;

		public float MaximumRange = float.MaxValue;
	}
}
