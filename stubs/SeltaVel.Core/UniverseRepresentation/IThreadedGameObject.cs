// Replacement for the framework's IThreadedGameObject (a scene object whose position can be read from any thread), written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface IThreadedGameObject
	{
		/// <summary>The position cached on the main thread, safe to read from other threads.</summary>
		Vector3 SafePosition { get; }

		Quaternion SafeRotation { get; }

		/// <summary>The position read live; only for the main thread.</summary>
		Vector3 MainThreadPosition { get; }

		Quaternion MainThreadRotation { get; }

		IGlobalPosition GlobalPosition { get; }

		Vector3d PositionUsingUniversalPosition { get; }

		/// <summary>Caches the position and rotation for other threads.</summary>
		void Cache();
	}
}
