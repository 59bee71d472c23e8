// Replacement for the framework's ITransformer (something whose position and rotation, cached for any thread, place local points in the world), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface ITransformer
	{
		Vector3 SafePosition { get; }

		Quaternion SafeRotation { get; }
	}
}
