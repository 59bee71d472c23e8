/*
 * Range is 180 times diameter/0.5 times (1 + length/10); diameter 0.5, length 10 gives 360.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class ProjectileCalcs
	{
		public static float DetectableRangeCalculation(float diameter, float length = 0f, float detectFactor = 1f)
		{
			return 180f * (diameter / 0.5f) * (1f + length / 10f) * detectFactor;
		}
	}
}
