// Replacement for the framework's ScaledSizing, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A length given in pixels of a 1920 by 1080 screen, scaled to the screen in use.</summary>
	public class ScaledSizing : ISizing
	{
		public float Design;

		public Dimension Dimension;

		public ScaledSizing(float design, Dimension dimension = Dimension.Width)
		{
			Design = design;
			Dimension = dimension;
		}

		public float Pixels
		{
			get
			{
				bool height = Dimension == Dimension.Height || Dimension == Dimension.Y || Dimension == Dimension.y || Dimension == Dimension.H;
				return height ? Design * Screen.height / 1080f : Design * Screen.width / 1920f;
			}
		}
	}
}
