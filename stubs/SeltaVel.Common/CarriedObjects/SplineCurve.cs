// Replacement for the framework's SplineCurve, written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// A smooth curve through a set of control points (a Catmull-Rom spline), made of a number of
	/// points between each pair, which can be put into a line renderer.
	/// </summary>
	public class SplineCurve
	{
		private readonly int _pointsPerSection;

		public SplineCurve(int controlPointCount, int pointsPerSection)
		{
			ControlPoints = new Vector3[controlPointCount];
			_pointsPerSection = pointsPerSection < 1 ? 1 : pointsPerSection;
		}

		public Vector3[] ControlPoints { get; private set; }

		public List<Vector3> Points { get; } = new List<Vector3>();

		/// <summary>
		/// Works out the points of the curve from the control points.
		/// </summary>
		public void CreateSplineCurve()
		{
			Points.Clear();
			int count = ControlPoints.Length;
			if (count == 0)
			{
				return;
			}
			for (int i = 0; i < count - 1; i++)
			{
				Vector3 p0 = ControlPoints[i > 0 ? i - 1 : i];
				Vector3 p1 = ControlPoints[i];
				Vector3 p2 = ControlPoints[i + 1];
				Vector3 p3 = ControlPoints[i + 2 < count ? i + 2 : i + 1];
				for (int j = 0; j < _pointsPerSection; j++)
				{
					float t = (float)j / _pointsPerSection;
					float t2 = t * t;
					float t3 = t2 * t;
					Points.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
				}
			}
			Points.Add(ControlPoints[count - 1]);
		}

		public void UpdateLineRenderer(LineRenderer lineRenderer)
		{
			if (lineRenderer == null)
			{
				return;
			}
			lineRenderer.positionCount = Points.Count;
			for (int i = 0; i < Points.Count; i++)
			{
				lineRenderer.SetPosition(i, Points[i]);
			}
		}
	}
}
