// Replacement for the framework's SplashPool, written from its callers: it shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.Pools.Splashes
{
	/// <summary>
	/// Water splashes where shots land. Nothing is shown here.
	/// </summary>
	public class SplashPool
	{
		public void ActivateProjectileSplashHere(Vector3 position, Quaternion rotation, int splashSize)
		{
		}

		public void Reset()
		{
		}
	}
}
