// Replacement for the framework's PixelSizingScaledToFontSize, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A length in pixels that grows with the font size.</summary>
	public class PixelSizingScaledToFontSize : ISizing
	{
		public const float StandardFontSize = 14f;

		public float Design;

		public float FontScale = 1f;

		public Dimension Dimension;

		public PixelSizingScaledToFontSize(float design, Dimension dimension = Dimension.Width)
		{
			Design = design;
			Dimension = dimension;
		}

		public PixelSizingScaledToFontSize(float design, float fontScale)
		{
			Design = design;
			FontScale = fontScale;
		}

		public float Pixels
		{
			get { return Design * FontScale; }
		}
	}
}
