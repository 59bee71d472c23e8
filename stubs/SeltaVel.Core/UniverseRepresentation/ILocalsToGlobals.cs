// Replacement for the framework's ILocalsToGlobals (turns points, directions and rotations between an object's own frame and the world, from its cached pose), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface ILocalsToGlobals
	{
		Vector3 SafeLocalToGlobal(Vector3 local);

		Vector3 SafeGlobalToLocal(Vector3 global);

		Vector3 SafeLocalDirectionToGlobalDirection(Vector3 local);

		Vector3 SafeGlobalDirectionToLocalDirection(Vector3 global);

		Quaternion SafeLocalRotationToGlobalRotation(Quaternion local);

		Quaternion SafeGlobalRotationToLocalRotation(Quaternion global);
	}
}
