// Replacement for the framework's DistortPool, written from its callers: it shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.Pools.Distortions
{
	/// <summary>
	/// Heat-haze distortions after blasts. Nothing is shown here.
	/// </summary>
	public class DistortPool
	{
		public void ActivateHere(Vector3 position, Quaternion rotation, float time, float size)
		{
		}
	}
}
