// Replacement for the framework's ScreenSegmentGraph, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A segment that plots points within x and y ranges.</summary>
	public class ScreenSegmentGraph : ScreenSegmentAbstract
	{
		public Vector2 XRange;

		public Vector2 YRange;

		public readonly List<Vector2> Points = new List<Vector2>();

		public ScreenSegmentGraph(ConsoleUiScreen screen, Vector2 xRange, Vector2 yRange) : base(screen)
		{
			XRange = xRange;
			YRange = yRange;
		}

		public readonly List<string> Key = new List<string>();

		public readonly List<GraphLine> Lines = new List<GraphLine>();

		public string ToolTip;

		public string XUnits = "";

		public string YUnits = "";

		public bool DisplayAxis;

		public string TextForGraph;

		public bool BackgroundFilled;

		/// <summary>A run of points in one colour and width.</summary>
		public class GraphLine
		{
			public readonly List<Vector2> Points = new List<Vector2>();

			public readonly List<Color> Colors = new List<Color>();

			public float Width;

			public bool Crosses;
		}

		public void SetUnits(string xUnits, string yUnits)
		{
			XUnits = xUnits;
			YUnits = yUnits;
		}

		public void SetLimts(Vector2 xRange, Vector2 yRange)
		{
			XRange = xRange;
			YRange = yRange;
		}

		public void FillBackground()
		{
			BackgroundFilled = true;
		}

		/// <summary>A vertical line at x, drawn over the given fraction of the height.</summary>
		public void Line(float x, float heightFraction, Color color, float width)
		{
			GraphLine line = new GraphLine { Width = width };
			line.Points.Add(new Vector2(x, YRange.x));
			line.Points.Add(new Vector2(x, YRange.x + (YRange.y - YRange.x) * heightFraction));
			line.Colors.Add(color);
			line.Colors.Add(color);
			Lines.Add(line);
		}

		/// <summary>A line through the points (xs[i], ys[i]); each stretch takes the colour and width of the point it starts from.</summary>
		public void Line(float[] xs, float[] ys, Color[] colors, float[] widths)
		{
			int count = Math.Min(xs.Length, ys.Length);
			for (int i = 0; i + 1 < count; i++)
			{
				GraphLine stretch = new GraphLine { Width = i < widths.Length ? widths[i] : 1f };
				stretch.Points.Add(new Vector2(xs[i], ys[i]));
				stretch.Points.Add(new Vector2(xs[i + 1], ys[i + 1]));
				stretch.Colors.Add(colors[i]);
				stretch.Colors.Add(colors[i + 1]);
				Lines.Add(stretch);
			}
		}

		/// <summary>Plots count points: x and y worked out from the index, each in its colour.</summary>
		public void PLOT(int count, Func<int, float> x, Func<int, float, float> y, Func<int, Color> color, float width)
		{
			GraphLine line = new GraphLine { Width = width };
			for (int i = 0; i < count; i++)
			{
				float xi = x(i);
				line.Points.Add(new Vector2(xi, y(i, xi)));
				line.Colors.Add(color(i));
			}
			Lines.Add(line);
		}

		/// <summary>Marks each (x, y) with a cross of its colour and width.</summary>
		public void LineOfCrosses(IList<float> xs, IList<float> ys, IList<Color> colors, IList<float> widths)
		{
			int count = Math.Min(xs.Count, ys.Count);
			for (int i = 0; i < count; i++)
			{
				GraphLine cross = new GraphLine { Width = widths != null && i < widths.Count ? widths[i] : 1f, Crosses = true };
				cross.Points.Add(new Vector2(xs[i], ys[i]));
				cross.Colors.Add(colors != null && i < colors.Count ? colors[i] : Color.white);
				Lines.Add(cross);
			}
		}
	}
}
