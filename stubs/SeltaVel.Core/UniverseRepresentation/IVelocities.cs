// Replacement for the framework's IVelocities (the measured motion of a construct, safe to read from any thread), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface IVelocities
	{
		/// <summary>Velocity in the world.</summary>
		Vector3 VelocityVector { get; }

		/// <summary>Velocity in the construct's own frame.</summary>
		Vector3 LocalVelocityVector { get; }

		/// <summary>Velocity across the ground (height change left out).</summary>
		Vector3 GroundVelocityVector { get; }

		float VelocityMagnitude { get; }

		/// <summary>Speed along the construct's forward direction.</summary>
		float ForwardVelocity { get; }

		Vector3 AngularVelocity { get; }

		Vector3 LocalAngularVelocityVector { get; }

		/// <summary>Speed along the given world direction.</summary>
		float VelocityInParticularDirection(Vector3 direction);

		/// <summary>Told when the frame's origin has moved, so that the move is not taken for motion.</summary>
		void Shifted();
	}
}
