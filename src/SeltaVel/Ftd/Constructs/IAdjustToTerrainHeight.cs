/*
 * PlaceOnLand takes size bounds, a construct type, local positions and a nullable origin, returns
 * a bool, and may change the caller's position and rotation through ref.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs
{
	public interface IAdjustToTerrainHeight
	{
		bool PlaceOnLand(ref Vector3 position, ref Quaternion rotation, Vector3i sizeMin, Vector3i sizeMax, enumConstructableTypes type, System.Collections.Generic.IEnumerable<Vector3i> localPositions, Vector3i? originBlockLocalPosition);
	}
}
