// Replacement for the framework's IThreadedGameObject (a scene object whose position can be read from any thread), written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface IThreadedGameObject : ITransformer
	{
		/// <summary>The object's transform; only for the main thread.</summary>
		Transform myTransform { get; }

		Rigidbody Rigidbody { get; }

		Vector3 MainThreadForward { get; }

		Vector3 MainThreadLocalPosition { get; set; }

		Quaternion MainThreadLocalRotation { get; set; }

		void SetName(string name);

		void DestroyYourself();

		/// <summary>The quickest position to read from any thread: the cached one.</summary>
		Vector3 FastPosition { get; }

		/// <summary>The position read live; only for the main thread.</summary>
		Vector3 MainThreadPosition { get; set; }

		Quaternion MainThreadRotation { get; set; }

		IGlobalPosition GlobalPosition { get; }

		/// <summary>Places the object at a position and rotation in the universe.</summary>
		void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion universalRotation);

		/// <summary>Caches the position and rotation for other threads.</summary>
		void Cache();
	}
}
