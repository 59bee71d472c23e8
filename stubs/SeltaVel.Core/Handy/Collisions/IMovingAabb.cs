// Replacement for the framework's IMovingAabb (something with a world box that moves, checked for coming collisions), written from its callers and implementers.
using SeltaVel.Core.Geometry;
using UnityEngine;

namespace SeltaVel.Core.Handy.Collisions
{
	public interface IMovingAabb
	{
		IAABB AABB { get; }

		/// <summary>Metres a second.</summary>
		Vector3 Velocity { get; }

		/// <summary>True for itself and anything it is not to be warned about.</summary>
		bool IsIgnoringCollisionsWith(IMovingAabb other);
	}
}
