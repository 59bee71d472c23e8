// Replacement for the framework's Plotter, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	/// <summary>
	/// A graph drawn in a screen rectangle: lines and clickable squares given in graph units, mapped
	/// from the x and y ranges onto the rectangle. It keeps what it is given; drawing does nothing
	/// here, so no square is ever clicked.
	/// </summary>
	public class Plotter
	{
		public class PlotLine
		{
			public float[] X;
			public float[] Y;
			public Color[] Colors;
			public float[] Widths;
		}

		public class PlotSquares
		{
			public float[] X;
			public float[] Y;
			public Color[] Colors;
			public float[] Widths;
			public float[] Sizes;
			public Action[] OnClick;
		}

		public Rect Area { get; private set; }

		public Vector2 XRange { get; private set; }

		public Vector2 YRange { get; private set; }

		public bool InUse { get; private set; }

		public List<PlotLine> Lines { get; } = new List<PlotLine>();

		public List<PlotSquares> SquareSets { get; } = new List<PlotSquares>();

		/// <summary>
		/// Places the graph in the rectangle, showing x from XRange.x to XRange.y and y from
		/// YRange.x to YRange.y.
		/// </summary>
		public void Setup(Rect area, Vector2 xRange, Vector2 yRange)
		{
			Area = area;
			XRange = xRange;
			YRange = yRange;
			InUse = true;
		}

		public void Clear()
		{
			Lines.Clear();
			SquareSets.Clear();
		}

		public void Line(float[] x, float[] y, Color[] colors, float[] widths)
		{
			Lines.Add(new PlotLine { X = x, Y = y, Colors = colors, Widths = widths });
		}

		public void Squares(float[] x, float[] y, Color[] colors, float[] widths, float[] sizes, Action[] onClick)
		{
			SquareSets.Add(new PlotSquares { X = x, Y = y, Colors = colors, Widths = widths, Sizes = sizes, OnClick = onClick });
		}

		/// <summary>
		/// The graph is not shown any more: what it held is let go.
		/// </summary>
		public void NotInUse()
		{
			InUse = false;
			Clear();
		}

		public void OnGui()
		{
		}
	}
}
