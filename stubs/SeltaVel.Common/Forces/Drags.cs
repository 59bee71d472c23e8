// Replacement for the framework's Drags, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// The drag on a vehicle in one fixed update: the forces, where they act, and the rigidbody's
	/// angular drag.
	/// </summary>
	public class Drags
	{
		public Vector3 GlobalDragForces { get; set; }

		public Vector3 GlobalPositionOfZDragApplication { get; set; }

		public Vector3 LocalDragForces { get; set; }

		public Vector3 LocalAirDragForces { get; set; }

		public Vector3 LocalPositionOfXDragApplication { get; set; }

		public Vector3 LocalPositionOfYDragApplication { get; set; }

		public Vector3 LocalPositionOfZDragApplication { get; set; }

		public float RigidbodyAngularDragCoefficient { get; set; }
	}
}
