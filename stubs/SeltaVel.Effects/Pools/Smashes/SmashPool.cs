// Replacement for the framework's SmashPool, written from its callers: it shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.Pools.Smashes
{
	/// <summary>
	/// Debris bursts where something is smashed. Nothing is shown here.
	/// </summary>
	public class SmashPool
	{
		public void ActivateHere(Vector3 position, Quaternion rotation)
		{
		}
	}
}
