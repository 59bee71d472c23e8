// Replacement for the framework's CentralRectangle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A rectangle in the middle of the screen, given as fractions of it.</summary>
	public class CentralRectangle : IRectangle
	{
		public float WidthFraction;

		public float HeightFraction;

		/// <summary>A central rectangle of half the screen's width and height.</summary>
		public CentralRectangle() : this(0.5f, 0.5f)
		{
		}

		public CentralRectangle(float widthFraction, float heightFraction)
		{
			WidthFraction = widthFraction;
			HeightFraction = heightFraction;
		}

		public Rect GetRect()
		{
			float w = WidthFraction * Screen.width;
			float h = HeightFraction * Screen.height;
			return new Rect((Screen.width - w) / 2f, (Screen.height - h) / 2f, w, h);
		}
	}
}
