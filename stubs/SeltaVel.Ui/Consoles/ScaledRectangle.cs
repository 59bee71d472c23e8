// Replacement for the framework's ScaledRectangle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A rectangle given in pixels of a 1920 by 1080 screen, scaled to the screen in use.</summary>
	public class ScaledRectangle : IRectangle
	{
		public float X;

		public float Y;

		public float Width;

		public float Height;

		public ScaledRectangle(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public Rect GetRect()
		{
			float sx = Screen.width / 1920f;
			float sy = Screen.height / 1080f;
			return new Rect(X * sx, Y * sy, Width * sx, Height * sy);
		}
	}
}
