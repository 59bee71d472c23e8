/*
 * Contract for a foot that is told about a collision at a game-world point.
 */
using UnityEngine;

namespace SeltaVel.Blocks.Feet
{
	public interface IStickyFoot
	{
		void CollisionWithSomething(Vector3 gameWorldPoint);
	}
}
