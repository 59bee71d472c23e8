// Replacement for the framework's FractionalSizing, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A length given as a fraction of the screen.</summary>
	public class FractionalSizing : ISizing
	{
		public float Fraction;

		public Dimension Dimension;

		public FractionalSizing(float fraction, Dimension dimension = Dimension.Width)
		{
			Fraction = fraction;
			Dimension = dimension;
		}

		public float Pixels
		{
			get
			{
				bool height = Dimension == Dimension.Height || Dimension == Dimension.Y || Dimension == Dimension.y || Dimension == Dimension.H;
				return Fraction * (height ? Screen.height : Screen.width);
			}
		}
	}
}
