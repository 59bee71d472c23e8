// Replacement for the framework's PixelSizing, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A length given in pixels.</summary>
	public class PixelSizing : ISizing
	{
		public PixelSizing(float pixels, Dimension dimension = Dimension.Width)
		{
			Pixels = pixels;
			Dimension = dimension;
		}

		public float Pixels { get; }

		public Dimension Dimension { get; }
	}
}
