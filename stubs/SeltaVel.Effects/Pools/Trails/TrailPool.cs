// Replacement for the framework's TrailPool, written from its callers: it shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.Pools.Trails
{
	/// <summary>
	/// Trails behind fragments. Nothing is shown here.
	/// </summary>
	public class TrailPool
	{
		public void CreateTrailHere(object follow, Color color, float width, float time)
		{
		}

		public void Reset()
		{
		}
	}
}
