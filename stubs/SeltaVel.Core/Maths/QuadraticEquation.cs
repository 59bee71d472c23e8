// Replacement for the framework's QuadraticEquation (a * x^2 + b * x + c), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Maths
{
	public static class QuadraticEquation
	{
		/// <summary>
		/// The real roots of a * x^2 + b * x + c = 0 in ascending order (x &lt;= y); a root that does not exist is given as
		/// missing. With a = 0 the one root of the line is x.
		/// </summary>
		public static Vector2 GetRoots(float a, float b, float c, float missing)
		{
			if (a == 0f)
			{
				return b == 0f ? new Vector2(missing, missing) : new Vector2(-c / b, missing);
			}
			double discriminant = (double)b * b - 4.0 * a * c;
			if (discriminant < 0.0)
			{
				return new Vector2(missing, missing);
			}
			double root = Math.Sqrt(discriminant);
			// The form that avoids subtracting nearly equal numbers.
			double q = -0.5 * (b + (b >= 0f ? root : -root));
			double x1 = q / a;
			double x2 = q != 0.0 ? c / q : x1;
			return new Vector2((float)Math.Min(x1, x2), (float)Math.Max(x1, x2));
		}

		/// <summary>The least (x) and greatest (y) value of a * t^2 + b * t + c for t from t0 to t1.</summary>
		public static Vector2 GetMinMaxOnInterval(float a, float b, float c, float t0, float t1)
		{
			float v0 = a * t0 * t0 + b * t0 + c;
			float v1 = a * t1 * t1 + b * t1 + c;
			float min = Mathf.Min(v0, v1);
			float max = Mathf.Max(v0, v1);
			if (a != 0f)
			{
				float vertex = -b / (2f * a);
				if (vertex > Mathf.Min(t0, t1) && vertex < Mathf.Max(t0, t1))
				{
					float v = a * vertex * vertex + b * vertex + c;
					min = Mathf.Min(min, v);
					max = Mathf.Max(max, v);
				}
			}
			return new Vector2(min, max);
		}
	}
}
