// Replacement for the framework's HitPool, written from its callers: it shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.Pools.Impacts
{
	/// <summary>
	/// A pool of the effects shown where a shot hits something. Nothing is shown here.
	/// </summary>
	public abstract class HitPool
	{
		public void ActivateHere(Vector3 position, Quaternion rotation)
		{
		}
	}
}
