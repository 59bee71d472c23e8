// Replacement for the framework's StandardFractional, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A rectangle given as fractions of the screen: left, top, width, height.</summary>
	public class StandardFractional : IRectangle
	{
		public float X;

		public float Y;

		public float Width;

		public float Height;

		public StandardFractional(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public Rect GetRect()
		{
			return new Rect(X * Screen.width, Y * Screen.height, Width * Screen.width, Height * Screen.height);
		}
	}
}
