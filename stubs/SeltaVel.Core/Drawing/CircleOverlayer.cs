// Replacement for the framework's CircleOverlayer (draws a set of flat circles on a frame), written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	public class CircleOverlayer
	{
		public List<Circ> Circles { get; } = new List<Circ>();

		public float Width { get; set; } = 2f;

		/// <summary>Draws each circle flat (about the up axis) into the line drawer.</summary>
		public void Run(IVectorLineWrapper lines)
		{
			foreach (Circ circle in Circles)
			{
				lines.Circle(circle.P, circle.R, circle.Color, Vector3.up, Width);
			}
		}
	}
}
