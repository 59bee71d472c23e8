// Replacement for the framework's Maths helpers, written from their callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Maths
	{
		/// <summary>The four side neighbours of a cell: [0] the x steps and [1] the y steps, as east, north, west, south.</summary>
		public static readonly int[][] Offsets2D = { new[] { 1, 0, -1, 0 }, new[] { 0, 1, 0, -1 } };

		public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
		{
			return value.CompareTo(min) < 0 ? min : value.CompareTo(max) > 0 ? max : value;
		}

		/// <summary>The velocity of a point at the offset from the centre of something turning at the angular velocity.</summary>
		public static Vector3 Motion(Vector3 angularVelocity, Vector3 offset)
		{
			return Vector3.Cross(angularVelocity, offset);
		}

		/// <summary>The normal (Gaussian) probability density at x for the mean and standard deviation.</summary>
		public static float NormalProbability(float x, float mean, float sigma)
		{
			if (sigma <= 0f)
			{
				return x == mean ? float.PositiveInfinity : 0f;
			}
			double z = (x - mean) / sigma;
			return (float)(Math.Exp(-0.5 * z * z) / (sigma * Math.Sqrt(2.0 * Math.PI)));
		}

		/// <summary>
		/// A value that starts at the pedestal when x is 0 and rises towards the maximum without reaching it, having gone the
		/// fraction toGetTo of the way there when x is xForFraction.
		/// </summary>
		public static float AsymptoticExponential(float x, float maximum, float pedestal, float xForFraction, float toGetTo)
		{
			if (xForFraction <= 0f)
			{
				return maximum;
			}
			float remaining = Mathf.Pow(1f - Mathf.Clamp01(toGetTo), x / xForFraction);
			return pedestal + (maximum - pedestal) * (1f - remaining);
		}

		/// <summary>True when every element equals the first (and so when there are none or one).</summary>
		public static bool AllEqual<T>(T[] values)
		{
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			for (int i = 1; i < values.Length; i++)
			{
				if (!comparer.Equals(values[i], values[0]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
