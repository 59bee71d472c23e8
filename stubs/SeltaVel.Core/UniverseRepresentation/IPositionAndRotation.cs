// Replacement for the framework's IPositionAndRotation (the cached pose of an object and its directions, safe to read from any thread), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface IPositionAndRotation
	{
		Vector3 SafeForward { get; }

		Vector3 SafeUp { get; }

		Vector3 SafeRight { get; }

		Vector3 SafeEulerAngles { get; }

		Vector3 SafeLocalPosition { get; }

		Quaternion SafeLocalRotation { get; }

		Vector3 SafeVelocity { get; }
	}
}
