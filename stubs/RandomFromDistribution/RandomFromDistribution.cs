// Replacement for the RandomFromDistribution helper library, written from its callers.
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public static class RandomFromDistribution
{
	/// <summary>
	/// A sample of the normal distribution (Box-Muller transform).
	/// </summary>
	public static float RandomNormalDistribution(float mean, float std_dev)
	{
		float u1 = 1f - Random.value;
		float u2 = Random.value;
		float standard = (float)(Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Sin(2.0 * Math.PI * u2));
		return mean + std_dev * standard;
	}

	/// <summary>
	/// The direction turned away from itself by a normally distributed angle (standard deviation in
	/// degrees) towards a uniformly random side; the length is kept.
	/// </summary>
	public static Vector3 RandomNormalDistributionOnSphere(Vector3 direction, float std_dev)
	{
		Vector3 side = Vector3.Cross(direction, Random.onUnitSphere);
		if (side.sqrMagnitude < 1E-12f)
		{
			return direction;
		}
		return Quaternion.AngleAxis(RandomNormalDistribution(0f, std_dev), side) * direction;
	}
}
