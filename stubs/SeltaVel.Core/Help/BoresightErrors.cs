// Replacement for the framework's BoresightErrors (random aiming error of a weapon), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class BoresightErrors
	{
		/// <summary>A random turn of up to <paramref name="inaccuracy"/> degrees off the line of sight, in pitch and yaw.</summary>
		public static Quaternion AdjustForAccuracyAngle(float inaccuracy)
		{
			return Quaternion.Euler(Random.Range(-inaccuracy, inaccuracy), Random.Range(-inaccuracy, inaccuracy), 0f);
		}

		/// <summary>The vector turned off its line by a random error of up to <paramref name="inaccuracy"/> degrees; its length is kept.</summary>
		public static Vector3 AdjustForAccuracy(this Vector3 vector, float inaccuracy)
		{
			float length = vector.magnitude;
			if (length == 0f || inaccuracy == 0f)
			{
				return vector;
			}
			Quaternion aim = Quaternion.LookRotation(vector / length);
			return aim * AdjustForAccuracyAngle(inaccuracy) * Vector3.forward * length;
		}
	}
}
