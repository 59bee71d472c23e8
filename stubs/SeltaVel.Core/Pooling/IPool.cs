// Replacement for the framework's IPool (where a pool keeps its idle objects), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Pooling
{
	public interface IPool
	{
		/// <summary>The parent of idle pooled objects.</summary>
		Transform PoolTransform { get; }

		/// <summary>Where idle pooled objects are put, out of sight.</summary>
		Vector3 PoolLocation { get; }
	}
}
