// Replacement for the framework's ISettablePositionAndRotation (an object whose position and rotation any thread may set), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface ISettablePositionAndRotation
	{
		void AnyThreadPositionSet(Vector3 position);

		void AnyThreadRotationSet(Quaternion rotation);

		/// <summary>Moves the object by the step from currentPosition (where the caller found it) to newPosition.</summary>
		void RequestPositionShift(Vector3 newPosition, Vector3 currentPosition);
	}
}
