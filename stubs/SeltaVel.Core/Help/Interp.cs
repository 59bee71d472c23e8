// Replacement for the framework's Interp (straight-line interpolation between two points), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Interp
	{
		/// <summary>The y on the line through (x1, y1) and (x2, y2) at x; beyond the points the line goes on.</summary>
		public static float TwoPoints(float x1, float x2, float y1, float y2, float x)
		{
			if (x1 == x2)
			{
				return y1;
			}
			return y1 + (y2 - y1) * (x - x1) / (x2 - x1);
		}

		public static float TwoPoints(Vector2 a, Vector2 b, float x)
		{
			return TwoPoints(a.x, b.x, a.y, b.y, x);
		}

		/// <summary>As TwoPoints, but x is held between x1 and x2 first.</summary>
		public static float TwoPointsClamped(float x1, float x2, float y1, float y2, float x)
		{
			float low = Mathf.Min(x1, x2);
			float high = Mathf.Max(x1, x2);
			return TwoPoints(x1, x2, y1, y2, Mathf.Clamp(x, low, high));
		}

		public static float TwoPointsClamped(Vector2 a, Vector2 b, float x)
		{
			return TwoPointsClamped(a.x, b.x, a.y, b.y, x);
		}
	}
}
